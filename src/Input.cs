/*
 * Keeps the current and previous keyboard and mouse snapshots, so callers can tell a fresh press
 * from a held key or button. Update must be called once per frame. The query methods only read the
 * stored snapshots and never poll the devices themselves.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Fireworks
{
    public static class Input
    {
        //Variables
        static KeyboardState oldKeyboardState;
        static KeyboardState keyboardState;

        static MouseState oldMouseState;
        static MouseState mouseState;

        //Sets up input
        public static void Update()
        {
            // The current snapshot moves to old before polling, so the two always differ by one
            // Update call. Before the first call, both are default states with nothing down.
            oldKeyboardState = keyboardState;
            oldMouseState = mouseState;
            keyboardState = Keyboard.GetState();
            mouseState = Mouse.GetState();
        }

        //When the key is pressed
        public static bool KeyPressed(Keys key)
        {
            // True only for the one Update interval where the key went from up to down. Holding
            // the key returns false afterward.
            return keyboardState.IsKeyDown(key) && oldKeyboardState.IsKeyUp(key);
        }

        //Is the key down
        public static bool KeyDown(Keys key)
        {
            return keyboardState.IsKeyDown(key);
        }

        //Left Mouse Pressed
        public static bool LeftMousePressed()
        {
            return mouseState.LeftButton == ButtonState.Pressed && oldMouseState.LeftButton == ButtonState.Released;
        }

        //Left Mouse Down
        public static bool LeftMouseDown()
        {
            return mouseState.LeftButton == ButtonState.Pressed;
        }

        //Right mouse Pressed
        public static bool RightMousePressed()
        {
            return mouseState.RightButton == ButtonState.Pressed && oldMouseState.RightButton == ButtonState.Released;
        }

        //Right mouse Down
        public static bool RightMouseDown()
        {
            return mouseState.RightButton == ButtonState.Pressed;
        }
    }
}
