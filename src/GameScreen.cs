using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
namespace Fireworks
{
    public class LocalizedStrings
    {
        public string ShowIntroMsg;               // Старт
        public string ShowTrialMsg;               // Показ триального окна
        public string ShowTrialMsg2;              // Показ стрингов без полной версии
        public string ConfirmExit;                // Подтверждение выхода
        public string HotKeysSmall;         // Вывод подсказок для не HD Screen
        public string HotKeysBig;           // Вывод подсказок для HD 720 Screen
        public LocalizedStrings()
        {
            ShowIntroMsg = "{font:segoe36}Press {font:xbox}%{font:segoe36} to continue";
            ShowTrialMsg = "\n\nTRIAL VERSION\n\n\nPress {font:xbox}'{font:arial16} to purchase full version\nor {font:xbox}){font:arial16} to return";
            ShowTrialMsg2 = "\n\nTRIAL VERSION\n\n\n\nPress {font:xbox}){font:arial16} to return";
            ConfirmExit = "\n\nAre you sure you want to exit?\n\n\n\n{font:xbox}'{font:arial16} Exit      {font:xbox}){font:arial16} Return";
            HotKeysSmall = "{font:xbox}'{font:segoe18} Play     {font:xbox}){font:segoe18} Stop     {font:xbox}({font:segoe18} Pause     {font:xbox}&{font:segoe18} Exit";
            HotKeysBig = "{font:xbox}'{font:segoe36} Play     {font:xbox}){font:segoe36} Stop     {font:xbox}({font:segoe36} Pause     {font:xbox}&{font:segoe36} Exit";

        }

    }
    /// <summary>
    /// Base for every screen the ScreenManager stacks. Each Update moves TransitionPosition between
    /// 0 (fully shown) and 1 (fully gone) over TransitionOnTime or TransitionOffTime. A zero
    /// duration completes the move in a single Update.
    /// </summary>
    public abstract class GameScreen
    {
        TimeSpan transitionOnTime = TimeSpan.Zero;

        TimeSpan transitionOffTime = TimeSpan.Zero;

        /// <summary>
        /// Starts at 1 so a new screen fades in from nothing on its first updates instead of
        /// appearing at once.
        /// </summary>
        float transitionPosition = 1;

        ScreenType screenType;

        ScreenState screenState;

        bool isExiting;

        bool otherScreenHasFocus;

        ScreenManager screenManager;

        PlayerIndex? controllingPlayer;

        public ScreenType ScreenType
        {
            get { return screenType; }
            protected set { screenType = value; }
        }

        public TimeSpan TransitionOnTime
        {
            get { return transitionOnTime; }
            protected set { transitionOnTime = value; }
        }

        public TimeSpan TransitionOffTime
        {
            get { return transitionOffTime; }
            protected set { transitionOffTime = value; }
        }

        /// <summary>
        /// Gets the current position of the screen transition, ranging
        /// from zero (fully active, no transition) to one (transitioned
        /// fully off to nothing).
        /// </summary>
        public float TransitionPosition
        {
            get { return transitionPosition; }
            protected set { transitionPosition = value; }
        }

        /// <summary>
        /// Gets the current alpha of the screen transition, ranging
        /// from 255 (fully active, no transition) to 0 (transitioned
        /// fully off to nothing).
        /// </summary>
        public byte TransitionAlpha
        {
            // Linear map from position to opacity, truncated by the byte cast. Position 0.5 gives
            // 255 - 127.5 = 127.5, stored as 127.
            get { return (byte)(255 - TransitionPosition * 255); }
        }

        /// <summary>
        /// Gets the current screen transition state.
        /// </summary>
        public ScreenState ScreenState
        {
            get { return screenState; }
            protected set { screenState = value; }
        }

        /// <summary>
        /// There are two possible reasons why a screen might be transitioning
        /// off. It could be temporarily going away to make room for another
        /// screen that is on top of it, or it could be going away for good.
        /// This property indicates whether the screen is exiting for real:
        /// if set, the screen will automatically remove itself as soon as the
        /// transition finishes.
        /// </summary>
        public bool IsExiting
        {
            get { return isExiting; }
            protected internal set { isExiting = value; }
        }

        /// <summary>
        /// Checks whether this screen is active and can respond to user input.
        /// </summary>
        public bool IsActive
        {
            get
            {
                // Input goes only to the screen that has focus, and only while it is coming on or
                // fully on. A screen fading off or hidden ignores the pad.
                return !otherScreenHasFocus &&
                     (screenState == ScreenState.TransitionOn ||
                      screenState == ScreenState.Active);
            }
        }

        /// <summary>
        /// Gets the manager that this screen belongs to.
        /// </summary>
        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }

        /// <summary>
        /// Gets the index of the player who is currently controlling this screen,
        /// or null if it is accepting input from any player. This is used to lock
        /// the game to a specific player profile. The main menu responds to input
        /// from any connected gamepad, but whichever player makes a selection from
        /// this menu is given control over all subsequent screens, so other gamepads
        /// are inactive until the controlling player returns to the main menu.
        /// </summary>
        public PlayerIndex? ControllingPlayer
        {
            get { return controllingPlayer; }
            internal set { controllingPlayer = value; }
        }


        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public virtual void LoadContent() { }


        /// <summary>
        /// Unload content for the screen.
        /// </summary>
        public virtual void UnloadContent() { }


        /// <summary>
        /// Allows the screen to run logic, such as updating the transition position.
        /// Unlike HandleInput, this method is called regardless of whether the screen
        /// is active, hidden, or in the middle of a transition.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Stored every frame so IsActive reflects the latest stacking passed in by the
            // manager.
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (isExiting)
            {
                // If the screen is going away to die, it should transition off.
                screenState = ScreenState.TransitionOff;

                // The screen is removed only once the fade-off reaches 1, so an exiting screen
                // still updates and draws during its fade.
                if (!UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    // When the transition finishes, remove the screen.
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                // If the screen is covered by another, it should transition off.
                if (UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    // Still busy transitioning.
                    screenState = ScreenState.TransitionOff;
                }
                else
                {
                    // Transition finished!
                    screenState = ScreenState.Hidden;
                }
            }
            else
            {
                // Otherwise the screen should transition on and become active.
                if (UpdateTransition(gameTime, transitionOnTime, -1))
                {
                    // Still busy transitioning.
                    screenState = ScreenState.TransitionOn;
                }
                else
                {
                    // Transition finished!
                    screenState = ScreenState.Active;
                }
            }
        }


        /// <summary>
        /// Helper for updating the screen transition position.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            // How much should we move by?
            float transitionDelta;

            // A zero duration would divide by zero, so a step of 1 finishes the transition at once
            // in either direction. Otherwise the step is the frame's share of the duration. A 16.7
            // ms frame against 0.5 s moves about 0.033, so a full fade takes about 30 frames.
            if (time == TimeSpan.Zero)
                transitionDelta = 1;
            else
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds /
                                          time.TotalMilliseconds);

            // Update the transition position.
            transitionPosition += transitionDelta * direction;

            // Did we reach the end of the transition?
            if (((direction < 0) && (transitionPosition <= 0)) ||
                ((direction > 0) && (transitionPosition >= 1)))
            {
                // Overshoot is clamped so the position stays within 0..1, the range
                // TransitionAlpha assumes.
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);

                // False means the transition is finished, and callers then switch to the final
                // state or remove the screen.
                return false;
            }

            // Otherwise we are still busy transitioning.
            return true;
        }


        /// <summary>
        /// Allows the screen to handle user input. Unlike Update, this method
        /// is only called when the screen is active, and not when some other
        /// screen has taken the focus.
        /// </summary>
        public virtual void HandleInput(InputManager input) { }


        /// <summary>
        /// This is called when the screen should draw itself.
        /// </summary>
        public virtual void Draw(GameTime gameTime) { }


        /// <summary>
        /// Tells the screen to go away. Unlike ScreenManager.RemoveScreen, which
        /// instantly kills the screen, this method respects the transition timings
        /// and will give the screen a chance to gradually transition off.
        /// </summary>
        public void ExitScreen()
        {
            // With no fade-off there is nothing to animate, so the screen is removed at once.
            // Otherwise Update removes it when the fade reaches 1.
            if (TransitionOffTime == TimeSpan.Zero)
            {
                // If the screen has a zero transition time, remove it immediately.
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                // Otherwise flag that it should transition off and then exit.
                isExiting = true;
            }
        }
    }
}
