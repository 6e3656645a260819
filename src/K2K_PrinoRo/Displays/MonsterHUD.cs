/*
 * Draws a health bar attached to a FloatingMonster: a red back sprite and a green front sprite
 * that shrinks with the monster's Health. Update must run each frame to follow the health, and
 * Destroy removes both sprites.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;
using K2K_PrinoRo.Entities.Monsters;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Displays
{
    /// <summary>
    /// The health bar above a monster.
    /// </summary>
    public class MonsterHUD
    {
        FloatingMonster Monster;
        Sprite HealthBarBack;
        Sprite HealthBar;

        public MonsterHUD(FloatingMonster monster)
        {
            Monster = monster;

            HealthBarBack = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            HealthBarBack.PixelSize = .5f;
            HealthBarBack.ScaleX = 17;
            HealthBarBack.ScaleY = 3;
            HealthBarBack.ColorOperation = ColorOperation.ColorTextureAlpha;
            HealthBarBack.Red = 1;
            HealthBarBack.Green = HealthBarBack.Blue = 0;
            HealthBarBack.RelativeY = 30;
            HealthBarBack.RelativeZ = 10;
            HealthBarBack.AttachTo(monster, false);

            HealthBar = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            HealthBar.PixelSize = .5f;
            HealthBar.ScaleX = HealthBarBack.ScaleX;
            // The front bar is one unit taller than the back and sits at a small Z offset from it,
            // so the two never share a depth.
            HealthBar.ScaleY = HealthBarBack.ScaleY + 1;
            HealthBar.ColorOperation = ColorOperation.ColorTextureAlpha;
            HealthBar.Green = 1;
            HealthBar.Red = HealthBar.Blue = 0;
            HealthBar.RelativeY = HealthBarBack.RelativeY;
            HealthBar.RelativeZ = HealthBarBack.RelativeZ + 0.1f;
            HealthBar.AttachTo(monster, false);
        }

        public void Destroy()
        {
            SpriteManager.RemoveSprite(HealthBarBack);
            SpriteManager.RemoveSprite(HealthBar);
        }

        public void Update()
        {
            // Health is read as a percentage clamped to 0–100. At Health 40 the green half-width
            // is 17 × 0.4 = 6.8.
            HealthBar.ScaleX = HealthBarBack.ScaleX * MathHelper.Clamp(Monster.Health / 100f, 0, 1);
            // The bar is shifted left so its left edge stays on the back's left edge. At
            // half-width 6.8, RelativeX is 0 − (17 − 6.8) = −10.2, and −10.2 − 6.8 = −17 matches
            // the back.
            HealthBar.RelativeX = HealthBarBack.RelativeX - (HealthBarBack.ScaleX - HealthBar.ScaleX);
        }
    }
}
