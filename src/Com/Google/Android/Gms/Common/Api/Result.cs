/*
 * Declares a result contract whose only member reports the outcome's Status.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }
}
