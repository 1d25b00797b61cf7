using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Fireworks
{
    /// <summary>
    /// The screen manager is a component which manages one or more GameScreen
    /// instances. It maintains a stack of screens, calls their Update and Draw
    /// methods at the appropriate times, and routes input to the topmost
    /// active screen. It also holds the content that the screens share.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region Fields

        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        InputManager input = new InputManager();

        SpriteBatch spriteBatch;
        Texture2D texMainBkg;
        Texture2D texMsg;
        Rectangle scrRect;
        Dictionary<string, SpriteFont> fontMap = new Dictionary<string, SpriteFont>();
        LocalizedStrings strings = new LocalizedStrings();
        Video video;

        /// <summary>
        /// The pad that claimed the player, or -1 until a Start press claims it.
        /// </summary>
        public int GamePadId = -1;

        /// <summary>
        /// Set when the player confirmed the exit box; the game then ends.
        /// </summary>
        public bool isExit;

        bool isLoaded;

        #endregion

        #region Properties

        /// <summary>
        /// A default SpriteBatch shared by all the screens.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        /// <summary>
        /// The background texture that BackgroundScreen draws.
        /// </summary>
        public Texture2D TexMainBkg
        {
            get { return texMainBkg; }
        }

        /// <summary>
        /// The panel texture that MessageBoxScreen draws.
        /// </summary>
        public Texture2D TexMsg
        {
            get { return texMsg; }
        }

        /// <summary>
        /// The bounds of the viewport.
        /// </summary>
        public Rectangle ScrRect
        {
            get { return scrRect; }
        }

        /// <summary>
        /// The fonts that the {font:name} tags of the strings name.
        /// </summary>
        public Dictionary<string, SpriteFont> FontMap
        {
            get { return fontMap; }
        }

        /// <summary>
        /// The texts that the screens show.
        /// </summary>
        public LocalizedStrings Strings
        {
            get { return strings; }
        }

        /// <summary>
        /// The video that PlayerScreen plays.
        /// </summary>
        public Video Video
        {
            get { return video; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new screen manager component.
        /// </summary>
        public ScreenManager(Game game)
            : base(game)
        {
        }


        /// <summary>
        /// Load the shared content, then the content of each screen. A screen
        /// that is added while another one loads is loaded in turn.
        /// </summary>
        protected override void LoadContent()
        {
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            scrRect = GraphicsDevice.Viewport.Bounds;
            texMainBkg = content.Load<Texture2D>("background");
            texMsg = content.Load<Texture2D>("message");
            foreach (string fontName in new string[] { "arial16", "segoe18", "segoe36", "xbox" })
                fontMap[fontName] = content.Load<SpriteFont>(fontName);
            video = new Video(content.Load<Texture2D>("video"));

            for (int i = 0; i < screens.Count; i++)
                screens[i].LoadContent();

            isLoaded = true;
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Allows each screen to run logic.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (isExit)
                Game.Exit();

            // Read the pads.
            input.Update();

            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (screen.ScreenType != ScreenType.Popup &&
                        screen.ScreenType != ScreenType.Transparent)
                        coveredByOtherScreen = true;
                }
            }
        }


        /// <summary>
        /// Tells each screen to draw itself, from the bottom of the stack up.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a new screen on top of the stack, and loads it once the
        /// manager has loaded.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            screens.Add(screen);

            if (isLoaded)
                screen.LoadContent();
        }


        /// <summary>
        /// Removes a screen from the screen manager. You should normally
        /// use GameScreen.ExitScreen instead of calling this directly, so
        /// the screen can gradually transition off rather than just being
        /// instantly removed.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            if (isLoaded)
                screen.UnloadContent();

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        #endregion
    }
}
