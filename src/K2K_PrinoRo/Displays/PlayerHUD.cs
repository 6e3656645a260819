/*
 * Draws health and ammo bars over a player character using single-pixel sprites attached to it, so
 * the bars move with the character. The constructor creates four sprites, a background and a
 * foreground for each bar. Update rescales the two foreground bars from the player's health and
 * current weapon ammo. Destroy removes all four sprites from the SpriteManager. Each foreground
 * bar sits in front of its background, and its X is shifted as it shrinks so its left edge stays
 * fixed.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;
using K2K_PrinoRo.Others;
using Microsoft.Xna.Framework.Graphics;

namespace K2K_PrinoRo.Displays
{
    public class PlayerHUD
    {
        public Entities.PlayerCharacter Player { get; private set; }

        Sprite HealthBarBack;
        Sprite HealthBar;
        Sprite AmmoBarBack;
        Sprite AmmoBar;

        public PlayerHUD(Entities.PlayerCharacter playerCharacter)
        {
            // Initialize the properties
            Player = playerCharacter;

            Color playerColor = Entities.PlayerCharacter.Colors[playerCharacter.Player.PlayerNumber - 1];

            HealthBarBack = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            // ColorTextureAlpha takes the colour from Red/Green/Blue and the alpha from the
            // texture. FlatRedBall scales are half-extents, so ScaleX 17 and ScaleY 3 give a 34 by
            // 6 unit bar.
            HealthBarBack.PixelSize = .5f;
            HealthBarBack.ScaleX = 17;
            HealthBarBack.ScaleY = 3;
            HealthBarBack.ColorOperation = ColorOperation.ColorTextureAlpha;
            HealthBarBack.Red = 1;
            HealthBarBack.Green = HealthBarBack.Blue = 0;
            HealthBarBack.RelativeY = 40;
            HealthBarBack.RelativeZ = 10;
            // Passing false keeps the RelativeY/RelativeZ set above as offsets from the character,
            // rather than recomputing them from the sprite's current absolute position.
            HealthBarBack.AttachTo(playerCharacter, false);


            HealthBar = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            HealthBar.PixelSize = .5f;
            // The foreground is one unit taller than its background (ScaleY 4 against 3), so it
            // covers the background's top and bottom edges.
            HealthBar.ScaleY = HealthBarBack.ScaleY + 1;
            HealthBar.ColorOperation = ColorOperation.ColorTextureAlpha;
            HealthBar.Green = 1;
            HealthBar.Red = HealthBar.Blue = 0;
            HealthBar.RelativeY = HealthBarBack.RelativeY;
            // The 0.1 Z offset keeps the foreground and background bars from sharing a depth.
            HealthBar.RelativeZ = HealthBarBack.RelativeZ + 0.1f;
            HealthBar.AttachTo(playerCharacter, false);

            Color ammoBarColor = Color.Yellow;

            AmmoBarBack = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            AmmoBarBack.PixelSize = .5f;
            AmmoBarBack.ScaleX = HealthBarBack.ScaleX;
            AmmoBarBack.ScaleY = HealthBarBack.ScaleY;
            AmmoBarBack.ColorOperation = ColorOperation.ColorTextureAlpha;
            AmmoBarBack.Red = 1;
            AmmoBarBack.Green = 0;
            AmmoBarBack.Blue = 0;
            AmmoBarBack.Alpha = 1;
            AmmoBarBack.RelativeY = 30;
            AmmoBarBack.RelativeZ = 10;
            AmmoBarBack.AttachTo(playerCharacter, false);


            AmmoBar = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            AmmoBar.PixelSize = .5f;
            AmmoBar.ScaleY = AmmoBarBack.ScaleY + 1;
            AmmoBar.ColorOperation = ColorOperation.ColorTextureAlpha;
            // Colour bytes from 0 to 255 are divided by 255 to give the 0–1 channel floats that
            // sprites use; yellow gives 1, 1, 0.
            AmmoBar.Red = ammoBarColor.R / 255f;
            AmmoBar.Green = ammoBarColor.G / 255f;
            AmmoBar.Blue = ammoBarColor.B / 255f;
            AmmoBar.RelativeY = AmmoBarBack.RelativeY;
            AmmoBar.RelativeZ = AmmoBarBack.RelativeZ + 0.1f;
            AmmoBar.AttachTo(playerCharacter, false);
        }

        public void Destroy()
        {
            SpriteManager.RemoveSprite(HealthBarBack);
            SpriteManager.RemoveSprite(HealthBar);
            SpriteManager.RemoveSprite(AmmoBarBack);
            SpriteManager.RemoveSprite(AmmoBar);
        }

        public void Update()
        {
            // While the player is dead the bars keep their last size and visibility.
            if (Player.Alive)
            {
                // Health is read as out of 100. At 50 health, ScaleX = 17 * 0.5 = 8.5 and
                // RelativeX = 0 - (17 - 8.5) = -8.5, so the bar's left edge stays at -17, level
                // with the background's left edge.
                HealthBar.ScaleX = HealthBarBack.ScaleX * (Player.Health / 100f);
                HealthBar.RelativeX = HealthBarBack.RelativeX - (HealthBarBack.ScaleX - HealthBar.ScaleX);

                // A weapon whose AmmoMax is zero or less has no ammo count to show, so both ammo
                // bars are hidden and the division below is skipped.
                if (Player.WeaponManager.Weapon.AmmoMax > 0)
                {
                    // The float casts force real division. For example, 3 of 12 ammo gives ScaleX
                    // 17 * 0.25 = 4.25 and RelativeX -(17 - 4.25) = -12.75, which is left-aligned
                    // like the health bar.
                    AmmoBar.ScaleX = AmmoBarBack.ScaleX * ((float)Player.WeaponManager.Ammo / (float)Player.WeaponManager.Weapon.AmmoMax);
                    AmmoBar.RelativeX = AmmoBarBack.RelativeX - (AmmoBarBack.ScaleX - AmmoBar.ScaleX);
                    AmmoBar.Visible = AmmoBarBack.Visible = true;
                }
                else
                {
                    AmmoBar.Visible = AmmoBarBack.Visible = false;
                }
            }
        }
    }
}
