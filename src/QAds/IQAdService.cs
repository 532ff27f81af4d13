/*
 * Contract for an ad service that is started by one initialisation call.
 */
namespace QAds
{
    public interface IQAdService
    {
        void InitializeAdService();
    }
}
