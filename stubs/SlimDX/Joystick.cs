// Stand-in for SlimDX's DirectInput joystick device, a Windows-only native library that no registry
// serves for this machine. Only the members the game calls; no joystick is ever attached.
namespace SlimDX.DirectInput
{
    /// <summary>
    /// The state of a joystick; never produced here, since no joystick is attached.
    /// </summary>
    public class JoystickState
    {
    }

    public class Joystick
    {
        /// <summary>
        /// No joystick is attached, so there is no state: null, and the game reads the keyboard
        /// and gamepad instead.
        /// </summary>
        public JoystickState GetState()
        {
            return null;
        }
    }
}
