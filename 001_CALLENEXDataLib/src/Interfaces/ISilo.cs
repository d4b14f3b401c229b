/*
 * Exposes a page-turn event using the Odyssey parameter handler delegate.
 */
namespace CALLENEX.DataLib.Interfaces
{
	public interface ISilo
	{
		event Odyssey.Odyssey.OdysseyParameterHandler OnPageTurned;
	}
}
