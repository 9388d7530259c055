/*
 * Callback interface that receives one Result-typed value through onResult.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    using System.Runtime.CompilerServices;

    public interface ResultCallback<R> where R: Result
    {
        void onResult(R arg_Result_1);
    }
}
