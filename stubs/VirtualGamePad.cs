// Stand-in for the Xbox controller on a machine that has none. With VIRTUAL_GAMEPAD=1 set it
// attaches one SDL virtual game controller, so PlayerIndex.One reads as connected and the keyboard
// plays; otherwise it does nothing. SDL must already be started (by new Game1()).
using System;
using System.Runtime.InteropServices;

namespace BadCaterpillar
{
    internal static class VirtualGamePad
    {
        private const int SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        public static void AttachIfAsked()
        {
            if (Environment.GetEnvironmentVariable("VIRTUAL_GAMEPAD") == "1")
            {
                SDL_JoystickAttachVirtual(SDL_JOYSTICK_TYPE_GAMECONTROLLER, 6, 15, 1);
            }
        }
    }
}
