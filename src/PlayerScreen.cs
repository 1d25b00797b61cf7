/*
 * Runs a looping video screen driven by gamepad buttons. LoadContent pushes a Start-kind message
 * box whose Accepted handler records the pressing gamepad as the controlling player. HandleInput
 * then opens an exit confirmation on X or Back. A creates the VideoPlayer, or offers a purchase in
 * trial mode. Once a player exists, A resumes, Y toggles pause and B disposes it. Update calls
 * Play on any stopped player, so playback begins on the frame after the player is created. Draw
 * shows either the video frame or a line of button hints rendered by DrawStringExt.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Fireworks
{
    public class PlayerScreen : GameScreen
    {
        /// <summary>
        /// A null player means idle: no video, and Draw shows text. A non-null player is owned by
        /// this screen and is disposed on B.
        /// </summary>
        VideoPlayer player = null;
        Texture2D videoTexture;

        /// <summary>
        /// Heights for glyphs of the "xbox" font, indexed by the first character's code minus a
        /// space. For example, '\'' gives index 7, which is 38.
        /// </summary>
        private static float[] charSizes = { 84, 92, 84, 52, 78, 52, 38, 38, 38, 38, 44, 94, 84, 44 };

        string message;
        AlignText align = AlignText.Center;

        public PlayerScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            ScreenType = ScreenType.Transparent;
        }

        public override void LoadContent()
        {
            // Wider screens get the larger hint string; for example, a width of 1280 picks
            // HotKeysBig.
            message = (ScreenManager.ScrRect.Width > 800) ? ScreenManager.Strings.HotKeysBig : ScreenManager.Strings.HotKeysSmall;
            // MessageBoxScreen.Draw draws nothing for the Start kind, so the prompt the user sees
            // comes from this screen's own Draw.
            MessageBoxScreen messageBox = new MessageBoxScreen(ScreenManager.Strings.ShowIntroMsg, MessageKind.Start);
            messageBox.Align = AlignText.Left;

            messageBox.Accepted += ConfirmStart;

            // A null controlling player lets a Start press from any gamepad accept the box.
            ScreenManager.AddScreen(messageBox, null);

        }


        void ConfirmStart(object sender, PlayerIndexEventArgs e)
        {
            ControllingPlayer = e.PlayerIndex;
            // This stores the index of the pad that pressed Start (0 to 3). Draw's GamePadId >= 0
            // test then switches from the intro prompt to the hotkey hints.
            ScreenManager.GamePadId = (int)ControllingPlayer;
        }

        void ConfirmBuying(object sender, PlayerIndexEventArgs e)
        {
            // PurchaseScreen reads ControllingPlayer.Value, so the accepting player's index must
            // be passed here.
            ScreenManager.AddScreen(new PurchaseScreen(), e.PlayerIndex);
        }

        void ConfirmExit(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.isExit = true;
        }

        public override void HandleInput(InputManager input)
        {
            // The cast requires ControllingPlayer to be set, as ConfirmStart does. Each out
            // argument below overwrites this value.
            PlayerIndex playerIndex = (PlayerIndex) ControllingPlayer;

            // If either button matches, playerIndex holds the pad that pressed it, and the
            // confirmation box is locked to that player.
            if ( input.IsNewButtonPress(Buttons.X, ControllingPlayer, out playerIndex) || input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out playerIndex) )
            {
                MessageBoxScreen comfirmationBox = new MessageBoxScreen(ScreenManager.Strings.ConfirmExit, MessageKind.Confirmation);
                comfirmationBox.Align = AlignText.Center;
                comfirmationBox.Accepted += ConfirmExit;
                ScreenManager.AddScreen(comfirmationBox, playerIndex);
            }
            else
            {
                if (player == null)
                {
                    // Start playback
                    if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
                    {
                        // In trial mode, A opens the purchase offer instead of playing.
                        if (Guide.IsTrialMode)
                        {
                            MessageBoxScreen comfirmationBox = new MessageBoxScreen(ScreenManager.Strings.ShowTrialMsg, MessageKind.Confirmation);
                            comfirmationBox.Align = AlignText.Center;
                            comfirmationBox.Accepted += ConfirmBuying;
                            ScreenManager.AddScreen(comfirmationBox, playerIndex);
                        }
                        else
                        {
                            // A new player starts in the Stopped state. Update sees that and calls
                            // Play with the manager's video.
                            player = new VideoPlayer();
                            player.IsLooped = true;
                        }
                    }
                }
                else
                {
                    // A only resumes a paused video; while playing it does nothing.
                    if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
                    {
                        if (player.State == MediaState.Paused)
                        {
                            player.Resume();
                        }
                    }
                    if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
                    {
                        if (player.State == MediaState.Paused)
                        {
                            player.Resume();
                        }
                        else if (player.State == MediaState.Playing)
                        {
                            player.Pause();
                        }
                    }
                    if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out playerIndex))
                    {
                        // The player is disposed before the reference is dropped. Being null
                        // returns the screen to idle, so Draw shows the hints again and A creates
                        // a fresh player.
                        player.Dispose();
                        player = null;
                    }
                }
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (player != null)
            {
                // Any stopped state triggers Play. This covers a newly created player as well as
                // one whose playback has stopped.
                if (player.State == MediaState.Stopped)
                {
                    player.Play(ScreenManager.Video);
                    player.IsLooped = true;
                }
            }
            // The base call still runs every frame so the transition position keeps advancing.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Text is split into lines on '\n', then into segments on '{'. A segment starting with
        /// "font:" switches the font for itself and every later segment, including those on later
        /// lines. The line height is the largest segment height, and segments are placed left to
        /// right. For "{font:xbox}'{font:segoe36} Play" the segments are "", "font:xbox}'" and
        /// "font:segoe36} Play". The empty first one adds no width.
        /// </summary>
        protected void DrawStringExt(SpriteBatch sprite, string iMsg, Rectangle rect)
        {
            if (iMsg.Length > 0)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                // Fade the popup alpha during transitions.
                Color color = new Color(Color.White, TransitionAlpha);
                SpriteFont font = ScreenManager.FontMap["arial16"];

                float top = rect.Top + 20;
                string[] lines = iMsg.Split('\n');

                foreach (string s in lines)
                {
                    string[] sub = s.Split('{');
                    int subLen = sub.Length;
                    SpriteFont[] fonts = new SpriteFont[subLen];
                    Vector2[] dims = new Vector2[subLen];

                    float xSize = 0;
                    float yLineSize = font.MeasureString(" ").Y;

                    for (int i = 0; i < subLen; i++)
                    {
                        string line = sub[i];
                        Vector2 dim;
                        if (line.StartsWith("font:"))
                        {
                            string[] items = line.Split('}');
                            string fontName = items[0].Substring(5);
                            string fontLine = items[1];

                            font = ScreenManager.FontMap[fontName];
                            sub[i] = fontLine;

                            dim = font.MeasureString(fontLine);
                            // Glyphs in the xbox font use the charSizes table rather than the
                            // measured height.
                            yLineSize = Math.Max(yLineSize, (fontName == "xbox") ? charSizes[fontLine[0] - ' '] : dim.Y);
                        }
                        else
                        {
                            dim = font.MeasureString(line);
                            yLineSize = Math.Max(yLineSize, dim.Y);
                        }
                        xSize += dim.X;
                        dims[i] = dim;
                        fonts[i] = font;
                    }
                    float xPos ;
                    // This reads the align field, which is set to Center and never changed here.
                    if( align == AlignText.Left )
                        xPos = rect.Left;
                    else if( align == AlignText.Center )
                        xPos = rect.Center.X - xSize / 2 ;
                    else
                        xPos = rect.Right - xSize;

                    for (int i = 0; i < subLen; i++)
                    {
                        // Each segment is vertically centred in the line: a 38-pixel segment in a
                        // 50-pixel line is drawn 6 pixels lower. The int casts snap the position
                        // to whole pixels.
                        Vector2 pos = new Vector2((int)xPos, (int)(top + (yLineSize - dims[i].Y) / 2));
                        spriteBatch.DrawString(fonts[i], sub[i], pos, color);
                        xPos += dims[i].X;
                    }

                    top += yLineSize;
                }

            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            // Fade the popup alpha during transitions.
            if (player != null && player.State != MediaState.Stopped)
            {
                Color color = new Color(Color.White, TransitionAlpha);
                videoTexture = player.GetTexture();
                if (videoTexture != null)
                {
                    spriteBatch.Draw(videoTexture, ScreenManager.ScrRect, color);
                }
            }
            else
            {
                {
                    // The text band is 100 pixels tall and starts 150 pixels above the bottom; at
                    // a height of 720 its top is at y 570.
                    Rectangle rect = new Rectangle(0, ScreenManager.ScrRect.Height - 150, ScreenManager.ScrRect.Width, 100);

                    DrawStringExt(spriteBatch, (ScreenManager.GamePadId >= 0) ? message : ScreenManager.Strings.ShowIntroMsg, rect);
                }
            }
            spriteBatch.End();
        }
    }
}
