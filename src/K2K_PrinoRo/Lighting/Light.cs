/*
 * A Sprite that represents a light: it is never drawn as an ordinary sprite and carries a colour,
 * an on/off flag and an optional background sprite attached to it. Non-static lights are added to
 * the SpriteManager when constructed; static ones are not. Changing IsStatic later adds or removes
 * the light as a positioned object. Destroy removes the light and its background sprite.
 */
using Microsoft.Xna.Framework;
using FlatRedBall;
using Microsoft.Xna.Framework.Graphics;

namespace K2K_PrinoRo.Lighting
{
    public class Light : Sprite
    {
        public FlatRedBall.Sprite BackgroundSprite { get; private set; }

        public Color color;

        private bool isOn;
        private bool isStatic;

        public Light(bool isStatic, Texture2D texture = null)
        {
            this.isStatic = isStatic;
            Texture = texture;
            PixelSize = .5f;
            // The light is kept invisible, so the SpriteManager does not draw its texture as a
            // normal sprite.
            Visible = false;

            color = Color.White;

            if (!isStatic)
                SpriteManager.AddSprite(this);

            isOn = true;
        }
        public bool IsOn
        {
            get
            {
                // A light with no texture reports as off even if it has been switched on.
                return isOn && Texture != null;
            }
            set
            {
                isOn = value;

                // The background's visibility follows the on/off flag but ignores whether a
                // texture is set.
                if (BackgroundSprite != null)
                {
                    BackgroundSprite.Visible = isOn;
                }
            }
        }

        public bool IsStatic
        {
            get
            {
                return isStatic;
            }
            set
            {
                // The setter acts only on a real change, so repeated sets do not add or remove the
                // light twice.
                if (isStatic != value)
                {
                    isStatic = value;

                    if (isStatic)
                        SpriteManager.RemovePositionedObject(this);
                    else
                        SpriteManager.AddPositionedObject(this);
                }
            }
        }

        public void SetBackgroundSprite(Texture2D texture, float z)
        {
            // Any previous background is removed first, so a light holds at most one.
            if (BackgroundSprite != null)
            {
                SpriteManager.RemoveSprite(BackgroundSprite);
            }

            BackgroundSprite = SpriteManager.AddSprite(texture);
            BackgroundSprite.Visible = isOn;

            BackgroundSprite.X = X;
            BackgroundSprite.Y = Y;
            // RelativeZ = z - Z puts the background at absolute depth z once attached. For
            // example, a light at Z 5 with z 1 gives RelativeZ -4.
            BackgroundSprite.RelativeZ = z - Z;

            // The background copies the light's pixel size and scale, so both cover the same area.
            BackgroundSprite.PixelSize = PixelSize;
            BackgroundSprite.ScaleX = ScaleX;
            BackgroundSprite.ScaleY = ScaleY;

            BackgroundSprite.AttachTo(this, false);
        }

        public void RemoveBackgroundSprite()
        {
            if (BackgroundSprite != null)
            {
                SpriteManager.RemoveSprite(BackgroundSprite);
                BackgroundSprite = null;
            }
        }

        public virtual void Destroy()
        {
            SpriteManager.RemoveSprite(this);

            if (BackgroundSprite != null)
                SpriteManager.RemoveSprite(BackgroundSprite);
        }
    }
}
