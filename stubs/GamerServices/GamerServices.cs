// Stand-in for the Xbox LIVE services of XNA's Microsoft.Xna.Framework.GamerServices, which
// MonoGame does not have. It is not a port: only the members the game calls, with no service
// behind them. Trial mode stays on (unpaid) unless a test turns it off, nobody is signed in
// unless a test signs a player in, the Guide is never shown, and ShowMarketplace has no store.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    public static class Guide
    {
        static bool isTrialMode = true;

        // The Guide overlay is never shown by this stand-in.
        public static bool IsVisible
        {
            get { return false; }
        }

        public static bool IsTrialMode
        {
            get { return isTrialMode; }
        }

        // Only a test's own call may change the trial state.
        internal static void SetTrialModeForTest(bool trialMode)
        {
            isTrialMode = trialMode;
        }

        // How many times the marketplace was asked for, and by whom last.
        public static int MarketplaceRequests { get; private set; }
        public static PlayerIndex? MarketplacePlayer { get; private set; }

        // No store stands behind this: nothing is bought and the game stays in trial mode.
        public static void ShowMarketplace(PlayerIndex player)
        {
            MarketplaceRequests++;
            MarketplacePlayer = player;
        }
    }

    public class Gamer
    {
        static readonly List<SignedInGamer> signedInGamers = new List<SignedInGamer>();

        public static IList<SignedInGamer> SignedInGamers
        {
            get { return signedInGamers.AsReadOnly(); }
        }

        // Only a test signs a player in or out.
        internal static void SignInForTest(PlayerIndex playerIndex)
        {
            signedInGamers.Add(new SignedInGamer(playerIndex));
        }

        internal static void SignOutAllForTest()
        {
            signedInGamers.Clear();
        }
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; private set; }
    }
}
