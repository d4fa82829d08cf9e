/*
 * Static drawing helpers that write text through the shared Program.SpriteBatch, either plain or
 * with a shadow copy, plus a check on whether a signed-in player may buy content. The centred
 * variants measure the string first and centre it on x = 160 or x = 640.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace BadCaterpillar
{
    public class Utilities
    {
        private const int SCREEN_WIDTH = 320;
        
        public static void DrawFontWithShadow(string myText, SpriteFont spriteFont, Vector2 position, Color drawColor, Color shadowColor)
        {
            // The shadow is moved 2 pixels down and right and drawn first, so the main text sits
            // on top of it.
            Program.SpriteBatch.DrawString(spriteFont, myText, new Vector2(position.X + 2, position.Y + 2), shadowColor);
            Program.SpriteBatch.DrawString(spriteFont, myText, position, drawColor);
        }
        
        public static void DrawCentered(string myText, SpriteFont spriteFont, int yPosition, Color drawColor)
        {
            Vector2 size = spriteFont.MeasureString(myText);

            // Centres on a 320-wide area: text 101.6 wide is cut to 101, halved to 50, which gives
            // x = 110.
            int x = SCREEN_WIDTH / 2 - (int)size.X / 2;
            Program.SpriteBatch.DrawString(spriteFont, myText, new Vector2(x, yPosition), drawColor);
        }

        public static void DrawCentered(string myText, SpriteFont spriteFont, int yPosition, Color drawColor, Color shadowColor)
        {
            Vector2 size = spriteFont.MeasureString(myText);

            int x = SCREEN_WIDTH / 2 - (int)size.X / 2;
            Program.SpriteBatch.DrawString(spriteFont, myText, new Vector2(x + 2, yPosition + 2), shadowColor);
            Program.SpriteBatch.DrawString(spriteFont, myText, new Vector2(x, yPosition), drawColor);
        }

        public static void DrawCenteredFull(string myText, SpriteFont spriteFont, int yPosition, Color drawColor, Color shadowColor)
        {
            Vector2 size = spriteFont.MeasureString(myText);

            // Centres on x = 640 rather than on SCREEN_WIDTH / 2.
            int x = 640 - (int)size.X / 2;
            Program.SpriteBatch.DrawString(spriteFont, myText, new Vector2(x + 2, yPosition + 2), shadowColor);
            Program.SpriteBatch.DrawString(spriteFont, myText, new Vector2(x, yPosition), drawColor);
        }

        public static void DrawCenteredFull(string myText, SpriteFont spriteFont, int yPosition, Color drawColor)
        {
            Vector2 size = spriteFont.MeasureString(myText);

            int x = 640 - (int)size.X / 2;            
            Program.SpriteBatch.DrawString(spriteFont, myText, new Vector2(x, yPosition), drawColor);
        }

        public static bool CanPlayerBuyGame(PlayerIndex player)
        {
            // Returns false when no gamer is signed in at that index or the gamer is not on Live;
            // otherwise the purchase privilege decides.
            SignedInGamer gamer = SignedInGamer.SignedInGamers[player];

            if (gamer == null)
                return false;

            if (!gamer.IsSignedInToLive)
                return false;

            return gamer.Privileges.AllowPurchaseContent;
        }
    }
}
