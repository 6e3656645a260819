/*
 * Base for game objects that the game screen updates and removes. The constructor registers the
 * object with FlatRedBall's SpriteManager and with the screen's entity buffer. Update runs every
 * attached behaviour, and Destroy tears them down and unregisters.
 */
using FlatRedBall;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Behaviours;
using System.Collections.Generic;

namespace K2K_PrinoRo.Entities
{
    public abstract class Entity : PositionedObject
    {
        public bool DestroyMe { get; protected set; }
        public ScrGame ScrGame { get; private set; }
        protected List<IBehaviour> Behaviours { get; private set; }

        public Entity(ScrGame scrGame)
        {
            ScrGame = scrGame;
            DestroyMe = false;
            Behaviours = new List<IBehaviour>();

            SpriteManager.AddPositionedObject(this);
            // Registration happens inside the base constructor, so the entity is handed to the
            // screen before any derived constructor body has run.
            ScrGame.AddEntityToBuffer(this);
        }

        public virtual void Destroy(bool forced)
        {
            Behaviours.ForEach(b => b.Destroy());
            SpriteManager.RemovePositionedObject(this);
            // A forced destroy skips removal from the screen's entity list, leaving that list for
            // the caller to handle.
            if(!forced) {
                ScrGame.RemoveEntity(this);
            }
        }

        public virtual void Update()
        {
            Behaviours.ForEach(b => b.Update());
        }

        public virtual void SetDestroyMe(bool destroyMe)
        {
            DestroyMe = destroyMe;
        }
    }
}
