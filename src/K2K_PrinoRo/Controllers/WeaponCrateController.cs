namespace K2K_PrinoRo.Controllers
{
    using System.Collections.Generic;
    using System.Linq;
    using FlatRedBall;
    using K2K_PrinoRo.Entities;
    using K2K_PrinoRo.Entities.World;
    using K2K_PrinoRo.Screens;
    using Microsoft.Xna.Framework;

    /// <summary>Weapon crates controller</summary>
    public class WeaponCrateController
    {
        /// <summary>Delay how often weapon crates are created.</summary>
        private const float CrateCreationDelay = 1f;

        /// <summary>Reference to current level.</summary>
        private ScrGame scrGame;

        /// <summary>Current list of active weapon pickup crates.</summary>
        private List<PickupWeaponCrate> weaponCrates;

        /// <summary>Value representing if there has been detected a shortage of ammo crates.</summary>
        private bool detectedCrateShortage;

        /// <summary>Time since the last shortage of ammo crates was detected to make delays.</summary>
        private float timeSinceShortage;

        /// <summary>Initializes a new instance of the <see cref="WeaponCrateController"/> class.</summary>
        /// <param name="scrGame">Reference to current level.</param>
        public WeaponCrateController(ScrGame scrGame)
        {
            this.scrGame = scrGame;
            this.weaponCrates = new List<PickupWeaponCrate>();
            this.detectedCrateShortage = false;
            this.timeSinceShortage = 0;
        }

        /// <summary>Called every frame to check for crate shortage problem.</summary>
        public void Update()
        {
            // A shortage exists when players with zero or negative ammo outnumber the crates this
            // controller tracks.
            var playersWithoutAmmo = this.scrGame.PlayersCharacters.Count(p => p.WeaponManager.Ammo <= 0);
            if (playersWithoutAmmo > this.weaponCrates.Count)
            {
                // There are more players without ammo than existing weapon pickups
                if (this.detectedCrateShortage)
                {
                    // Waiting for a shortage to persist longer than allowed by crate creation delay parameter
                    this.timeSinceShortage += TimeManager.SecondDifference;

                    // A crate appears only after the shortage has lasted longer than
                    // CrateCreationDelay (1 s). The flag is then cleared, so the next crate needs
                    // another detection frame and another full delay.
                    if (this.timeSinceShortage > CrateCreationDelay)
                    {
                        // Add a new weapon crate
                        Vector2 position = this.scrGame.LevelBuilder.GetRandomFreeSpot(true);
                        // The crate gets this controller so it can report back through
                        // CrateDestroyed. Crates that never report keep the count high and
                        // suppress new ones.
                        this.weaponCrates.Add(new PickupWeaponCrate(this.scrGame, this, position.X, position.Y));

                        // Reset waiting to false
                        this.detectedCrateShortage = false;
                    }
                }
                else
                {
                    // Detected a shortage for the first time
                    this.detectedCrateShortage = true;
                    // The detection frame itself adds no time; counting starts on the next frame.
                    this.timeSinceShortage = 0;
                }
            }
            else
            {
                // There are more weapon pickups then players without ammo
                this.detectedCrateShortage = false;
            }
        }

        /// <summary>Called by other entities who do not need entities anymore.</summary>
        /// <param name="crate">Crate to remove from the controller.</param>
        public void CrateDestroyed(PickupWeaponCrate crate)
        {
            // Removing a crate that is not in the list does nothing.
            this.weaponCrates.Remove(crate);
        }
    }
}
