/*
 * Lets shared code ask whether a network connection is available.
 */
namespace CALLENEX.DataLib.Interfaces
{
    public interface INetworkHelper
    {
        bool IsNetworkAvailable();
    }
}
