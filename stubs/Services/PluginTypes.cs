// Stand-in for Google Mobile Ads, the Google Play services Java bindings and Unity Ads:
// compile-only types that src/ interfaces and usings name; nothing calls into them.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdSize { }
    public enum AdPosition { }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    // Unconstrained: its real constraint (Result) is declared in src/, which stubs can't reference.
    public abstract class PendingResult<R> { }
    public abstract class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}

// Imported by src/CharacterMovementNetwork.cs but unused; a namespace needs a type to exist.
namespace UnityEngine.Advertisements
{
    internal static class Placeholder { }
}
