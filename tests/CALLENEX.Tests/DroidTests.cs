using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.Widget;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Helpers;
using Newtonsoft.Json;
using Xunit;

namespace CALLENEX.Tests
{
    /// <summary>
    /// The app's own classes running over the Android stand-in.
    /// </summary>
    public class DroidTests
    {
        public DroidTests()
        {
            Device.Start();
            // The screens are opened here without the launcher, which sets the language first.
            FontHelper.selectedLanguage = "English";
            FontHelper.langStartsWith = "[:en]";
            FontHelper.langEndsWith = "[:]";
        }

        [Fact]
        public void ActivitiesOpenFromTheirLayoutsWithTheirValues()
        {
            var intent = new Intent();
            intent.PutExtra("OBJECT", JsonConvert.SerializeObject(new ProductBook { ID = "501", Title = "[:en]Book pack[:][:my]x[:]", InPackage = "8" }));
            var pack = AndroidHost.Start<PackProductPDP>(intent);
            Assert.Equal("Book pack", pack.FindViewById<TextView>(CALLENEX.Droid.Resource.Id.productTitle).Text);
            Assert.Equal("Subscribe Now", pack.FindViewById<TextView>(CALLENEX.Droid.Resource.Id.btnSubscribe).Text);
            Assert.Equal(new Color(0xD3, 0x2F, 0x2F), pack.FindViewById<TextView>(CALLENEX.Droid.Resource.Id.FirstRadioButton_TextView).CurrentTextColor);
            Assert.True(AndroidHost.SelectOptionsItem(Android.Resource.Id.Home));
            Assert.True(pack.IsFinishing);

            AndroidHost.NetworkUp = false;
            intent = new Intent();
            intent.PutExtra("productTitle", "A preview");
            var preview = AndroidHost.Start<PreviewActivity>(intent);
            Assert.Equal("A preview", preview.FindViewById<TextView>(CALLENEX.Droid.Resource.Id.productTitle).Text);
            Assert.Equal("No Network", AndroidHost.ShowingDialogs.Last().TitleText);
        }
    }
}
