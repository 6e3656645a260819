/*
 * Breaks a character into seven PickupBodyPart pieces that are created up front. Explode flings
 * them all with one shared random power and plays a body-explosion sound. Destroy then removes
 * them either at once or once each piece is ready.
 */
using K2K_PrinoRo.Entities.World;
using K2K_PrinoRo.Others;
using System;
using System.Collections.Generic;

namespace K2K_PrinoRo.Entities.Effects
{
    class CharacterExplosionHandler
    {
        private List<PickupBodyPart> explosionPieces;

        #region CTOR
        public CharacterExplosionHandler(Entity character)
        {
            this.explosionPieces = new List<PickupBodyPart>();
            this.explosionPieces.Add(new PickupBodyPart(character, 0, 1));
            this.explosionPieces.Add(new PickupBodyPart(character, 1, 1));
            this.explosionPieces.Add(new PickupBodyPart(character, 2, 3));
            this.explosionPieces.Add(new PickupBodyPart(character, 2, 3));
            this.explosionPieces.Add(new PickupBodyPart(character, 3, 5));
            this.explosionPieces.Add(new PickupBodyPart(character, 4, 7));
            this.explosionPieces.Add(new PickupBodyPart(character, 5, 10));
        } 
        #endregion

        public void Explode()
        {
            // Power lies in [0.5, 1.5) and is drawn once, so every piece gets the same value.
            float explosionPower = 0.5f + (float)FlatRedBall.FlatRedBallServices.Random.NextDouble();

            explosionPieces.ForEach((PickupBodyPart p) =>
            {
                p.Explode(explosionPower);
            });

            AudioManager.Instance.SoundBank.PlayCue("BodyExplosion");
        }

        public void Destroy(bool onlyWhenReady)
        {
            // With onlyWhenReady the pieces only get a flag and handle their own removal;
            // otherwise each one is marked for destruction right away.
            if (onlyWhenReady)
                explosionPieces.ForEach((PickupBodyPart p) =>
                {
                    p.DestroyWhenReady = true;
                });

            else

                explosionPieces.ForEach((PickupBodyPart p) =>
                {
                    p.SetDestroyMe(true);
                });
        }

    }
}
