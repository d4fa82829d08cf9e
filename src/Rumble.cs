/*
 * Drives timed gamepad vibration. Each Rumble_ method sets a duration in seconds, raises the flag
 * and starts motors on Program.LastPlayerIndex. Update, called per frame, counts that duration
 * down by Program.ElapsedTime and then zeroes the motors.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
#region custom usings
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.Security.Cryptography;
using Microsoft.Xna.Framework.GamerServices;
#endregion
namespace BadCaterpillar {
    public class Rumble {
        private float rumbleTimer;
        private bool enableRumble;

        public float RumbleTimer;
        public Rumble() { }

        public void Update(PlayerIndex playerIndex) {
            if (enableRumble && Program.EnableRumble) {
                // Stopping lags one call behind crossing zero: with 0.1 left and 0.16 elapsed the
                // timer becomes -0.06, and the next call clears it.
                if (rumbleTimer > 0) {
                rumbleTimer -= Program.ElapsedTime;
                } else {
                    enableRumble = false;
                    rumbleTimer = 0;
                    GamePad.SetVibration(playerIndex, 0, 0);
                }
            } else {
                // While idle, or once Program.EnableRumble is false, zero vibration is sent every
                // call, cutting any running rumble off at once.
                rumbleTimer = 0;
                GamePad.SetVibration(playerIndex, 0, 0);
            }
        }

        public void Rumble_Killed() {
            rumbleTimer = 1.0f;
            enableRumble = true;
            // The motors started here may belong to a different pad than the index Update later
            // stops.
            GamePad.SetVibration(Program.LastPlayerIndex, 1, 1);
        }

        public void Rumble_MenuChanged() {
            rumbleTimer = 0.2f;
            enableRumble = true;
            GamePad.SetVibration(Program.LastPlayerIndex, .1f, .1f);
        }

        public void Rumble_Item() {
            rumbleTimer = 0.25f;
            enableRumble = true;
            GamePad.SetVibration(Program.LastPlayerIndex, .5f, .5f);
        }

        public void StopRumble(PlayerIndex playerIndex) {
            GamePad.SetVibration(playerIndex, 0, 0);
        }
    }
}
