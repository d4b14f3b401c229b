/*
 * Contract for page renderers; its only member is a parameterless Initialize method.
 */
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Silo.Animation;

namespace CALLENEX.Droid.Silo.Renderers
{
    internal interface IPageRenderer
    {
        void Initialize();
    }
}
