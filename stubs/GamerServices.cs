// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in and marketplace),
// which MonoGame does not have. Only the members the game calls. Nobody is signed in and the game
// is unpaid (trial) unless a test's own call says otherwise; the marketplace sells nothing.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>Only a test's own call may set this; the game runs as the trial by default.</summary>
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        public static bool IsVisible { get { return false; } }

        /// <summary>Sells nothing and leaves the trial state as it is.</summary>
        public static void ShowMarketplace(PlayerIndex player) { }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; set; }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();

        public string Gamertag { get; set; }
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; set; }
        public bool IsSignedInToLive { get; set; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    /// <summary>The gamers signed in on each pad; a test signs one in with Add.</summary>
    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        private readonly List<SignedInGamer> gamers = new List<SignedInGamer>();

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers.Find(gamer => gamer.PlayerIndex == index); }
        }

        public void Add(SignedInGamer gamer) { gamers.Add(gamer); }

        public void Clear() { gamers.Clear(); }

        public IEnumerator<SignedInGamer> GetEnumerator() { return gamers.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }
}
