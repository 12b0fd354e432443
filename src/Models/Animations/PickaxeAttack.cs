/*
 * Plays a two-swing pickaxe animation from a sprite sheet cut into 240 by 240 cells. The pickaxe
 * sound plays on each swing's long-held frame. The animation is drawn at double size at a fixed
 * position, and only while it is playing.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Sprites;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Models.Animations
{
    public class PickaxeAttack : Common.Animation.Animation
    {
        #region Properties

        public override string Name
        {
            get { return AnimationNames.PickaxeAttack; }
        }

        #endregion

        #region Methods

        public override void Load()
        {
            SpriteSheet =
                new SpriteSheet(Database.Textures[TextureNames.PickAxeAttackAnimation], 240, 240);

            // Each AddFrame takes a sheet index and a duration. The first swing steps 0, 1, holds
            // 2 for 250 with the sound, then returns through 1 and 0. The second swing does the
            // same with 3, 4 and 5.
            AddFrame(0, 75);
            AddFrame(1, 75);
            AddFrame(2, 250, () => { Database.AudioManager.PlaySoundEffect(SoundEffectNames.Pickaxe); });
            AddFrame(1, 50);
            AddFrame(0, 50);
            AddFrame(3, 75);
            AddFrame(4, 75);
            AddFrame(5, 250, () => { Database.AudioManager.PlaySoundEffect(SoundEffectNames.Pickaxe); });
            AddFrame(4, 50);
            AddFrame(3, 50);

            Position = new Vector2(160, 160);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsPlaying)
                return;
            // The destination rectangle doubles the sheet's Width and Height, while the source
            // rectangle is picked by the current frame's index.
            var dest = new Rectangle((int) Position.X, (int) Position.Y, SpriteSheet.Width * 2, SpriteSheet.Height * 2);
            spriteBatch.Draw(SpriteSheet.Texture, dest, SpriteSheet[CurrentFrame.Index], Color.White);
        }

        #endregion
    }
}
