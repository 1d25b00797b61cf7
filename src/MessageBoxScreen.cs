using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Fireworks
{
    /// <summary>
    /// Popup with three behaviours chosen by MessageKind. Confirmation accepts or cancels,
    /// Information only accepts, and Start reacts only to the Start button. A Start box draws
    /// nothing itself, so the screen beneath shows the prompt.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Fields

        string message;
        MessageKind messageKind;
        AlignText align;


        #endregion
        #region Properties
        public AlignText Align { get { return align; } set { align = value; } }
        #endregion
        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;

        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion


        #region Initialization


        /// <summary>
        /// Creates an information message box.
        /// </summary>
        public MessageBoxScreen(string message)
            : this(message, MessageKind.Information)
        { }

        /// <summary>
        /// Constructor lets the caller specify the kind of message box.
        /// </summary>
        public MessageBoxScreen(string message, MessageKind messageKind)
        {
            this.message = message;
            this.messageKind = messageKind;


            ScreenType = ScreenType.Popup;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        /// <summary>
        /// Loads content for this screen. The textures and fonts are shared
        /// through the ScreenManager.
        /// </summary>
        public override void LoadContent()
        {
        }


        #endregion


        #region Handle Input


        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputManager input)
        {
            // The out argument of each input check below overwrites this value.
            PlayerIndex playerIndex;
            if (ControllingPlayer.HasValue)
                playerIndex = ControllingPlayer.Value;
            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Accepted and
            // Cancelled events, so they can tell which player triggered them.
            if (messageKind == MessageKind.Confirmation) 
            {
                if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                {
                    // Raise the accepted event, then exit the message box.
                    if (Accepted != null)
                        Accepted(this, new PlayerIndexEventArgs(playerIndex));

                    // Handlers run before the box starts fading off, so a handler may stack the
                    // next screen while this one is still drawn.
                    ExitScreen();
                }
                else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
                {
                    // Raise the cancelled event, then exit the message box.
                    if (Cancelled != null)
                        Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                    ExitScreen();
                }
            }
            else if (messageKind == MessageKind.Information ) 
            {
                if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                {
                    // Raise the accepted event, then exit the message box.
                    if (Accepted != null)
                        Accepted(this, new PlayerIndexEventArgs(playerIndex));

                    ExitScreen();
                }           
            }
            else if (messageKind == MessageKind.Start)
            {
                // Only the Start button dismisses this kind, and other buttons do nothing.
                if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out playerIndex) )
                {
                    // Raise the accepted event, then exit the message box.
                    if (Accepted != null)
                        Accepted(this, new PlayerIndexEventArgs(playerIndex));

                    ExitScreen();
                }
            }
        }

        #endregion


        #region Update and Draw

        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Color color;
            Rectangle rect;
            Rectangle rectSrc;
            spriteBatch.Begin();
            {
                // Fade the popup alpha during transitions.
                color = new Color(Color.White, TransitionAlpha);
                // Start boxes draw no panel and no text.
                if ( messageKind != MessageKind.Start )
                {
                    // Panel centred on the screen. On 1280x720 it sits at (390, 210), 501x301
                    // pixels, cut from the top-left of TexMsg.
                    rect = new Rectangle( (ScreenManager.ScrRect.Width-500)/2, (ScreenManager.ScrRect.Height - 300)/2, 501, 301 ) ;
                    rectSrc = new Rectangle( 0,0,501, 301 ) ;
                    spriteBatch.Draw(ScreenManager.TexMsg, rect, rectSrc, color);

                    // Text area inside the panel. On 1280x720 it is at (410, 205), 460x270.
                    rect = new Rectangle((ScreenManager.ScrRect.Width - 460) / 2, (ScreenManager.ScrRect.Height - 310) / 2, 460, 270);
                    DrawStringExt( spriteBatch, message, rect );
                }
            }
            spriteBatch.End();
        }
        

        /// <summary>
        /// Line heights for the "xbox" font, indexed by the code of the first character after the
        /// tag minus the space character. They replace the measured height for that font.
        /// </summary>
        private static float[] charSizes = { 84, 92, 84, 52, 78, 52, 38, 38, 38, 38, 44, 94, 84, 44 };
        /// <summary>
        /// Draws text with inline font changes written as "{font:name}text". Lines split on '\n'
        /// are stacked downward from 20 pixels below rect.Top, and nothing stops them running past
        /// rect.Bottom. The font starts as "arial16" and carries over across segments and lines
        /// until the next tag.
        /// </summary>
        protected void DrawStringExt(SpriteBatch sprite, string iMsg, Rectangle rect)
        {
            if (iMsg.Length > 0)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                // Fade the popup alpha during transitions.
                Color color = new Color(Color.White, TransitionAlpha);
                SpriteFont font = ScreenManager.FontMap["arial16"] ;

                float top = rect.Top + 20;
                string[] lines = iMsg.Split('\n');

                foreach (string s in lines)
                {
                    string[] sub = s.Split('{');
                    int subLen = sub.Length;
                    SpriteFont[] fonts = new SpriteFont[subLen];
                    Vector2[] dims = new Vector2[subLen];

                    float xSize = 0;
                    // A line is at least as tall as a space in the current font, so a line with
                    // empty text still advances.
                    float yLineSize = font.MeasureString(" ").Y;

                    for (int i = 0; i < subLen; i++)
                    {
                        string line = sub[i];
                        Vector2 dim;
                        if (line.StartsWith("font:"))
                        {
                            // A tag must be closed with '}' and name a key of FontMap. Only the
                            // text between the first and second '}' is kept.
                            string[] items = line.Split('}');
                            string fontName = items[0].Substring(5);  
                            string fontLine = items[1];

                            font = ScreenManager.FontMap[fontName];
                            sub[i] = fontLine;

                            dim = font.MeasureString(fontLine);
                            // After an "xbox" tag the text must be non-empty, and its first
                            // character must lie within the 14 entries of charSizes counted from
                            // the space character.
                            yLineSize = Math.Max(yLineSize, (fontName == "xbox")? charSizes[fontLine[0]-' ']: dim.Y);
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
                    float xPos;
                    // Centre alignment uses the summed segment widths, so a 400-pixel line starts
                    // 200 pixels left of rect.Center.X.
                    if (Align == AlignText.Left)
                        xPos = rect.Left;
                    else if (Align == AlignText.Center)
                        xPos = rect.Center.X - xSize / 2;
                    else
                        xPos = rect.Right - xSize;

                    for (int i = 0; i < subLen; i++)
                    {
                        // Each segment is centred vertically within the tallest segment of the
                        // line, and positions are truncated to whole pixels. A 36-pixel segment on
                        // an 84-pixel line moves down 24 pixels.
                        Vector2 pos = new Vector2((int)xPos, (int)(top + (yLineSize - dims[i].Y) / 2));
                        spriteBatch.DrawString(fonts[i], sub[i], pos, color);
                        xPos += dims[i].X;
                    }

                    top += yLineSize;
                }

            }
        }

        #endregion
    }
}
