// Stand-in for XNA's GamePad, GamePadState, Buttons and PlayerIndex, with the pad's own side (SetState).
using System;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }
}

namespace Microsoft.Xna.Framework.Input
{
    [Flags]
    public enum Buttons
    {
        A = 1,
        B = 1 << 1,
        X = 1 << 2,
        Y = 1 << 3,
        LeftShoulder = 1 << 4,
        RightShoulder = 1 << 5,
        LeftStick = 1 << 6,
        RightStick = 1 << 7,
        Back = 1 << 8,
        Start = 1 << 9,
        BigButton = 1 << 10,
        DPadUp = 1 << 11,
        DPadDown = 1 << 12,
        DPadLeft = 1 << 13,
        DPadRight = 1 << 14
    }

    /// <summary>
    /// One reading of a pad; the default reading is of a pad that is not connected.
    /// </summary>
    public struct GamePadState
    {
        readonly bool isConnected;
        readonly Buttons buttonsDown;

        public GamePadState(bool isConnected, Buttons buttonsDown)
        {
            this.isConnected = isConnected;
            this.buttonsDown = buttonsDown;
        }

        public bool IsConnected
        {
            get { return isConnected; }
        }

        public bool IsButtonDown(Buttons button)
        {
            return (buttonsDown & button) == button;
        }
    }

    public static class GamePad
    {
        static readonly GamePadState[] states = new GamePadState[4];

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return states[(int)playerIndex];
        }

        /// <summary>
        /// The pad's side: plugging it in, unplugging it, holding buttons.
        /// </summary>
        public static void SetState(PlayerIndex playerIndex, GamePadState state)
        {
            states[(int)playerIndex] = state;
        }
    }
}
