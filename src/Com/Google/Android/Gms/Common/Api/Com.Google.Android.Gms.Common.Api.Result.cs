/*
 * Result interface whose implementers report their Status through getStatus.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    using System.Runtime.CompilerServices;

    public interface Result
    {
        Status getStatus();
    }
}
