using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.Widget;
using CALLENEX.DataLib;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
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
            // The launcher (not in the build yet) sets the language before any screen opens.
            FontHelper.selectedLanguage = "English";
            FontHelper.langStartsWith = "[:en]";
            FontHelper.langEndsWith = "[:]";
        }

        [Fact]
        public async Task AppMakesItsDataManagerOverTheDevice()
        {
            var manager = App.DataManager;
            await manager.SetSelectedLanguage("English");

            Assert.Equal("English", App.DataManager.SelectedLanguage);
            Assert.True(File.Exists(System.IO.Path.Combine(AndroidHost.FilesDir, "CALLENEX.db3")));
            Assert.StartsWith(AndroidHost.FilesDir, DataManager.FileManager.GetFullPath("1001"));
            AndroidHost.NetworkUp = false;
            Assert.False(manager.NetworkHelper.IsNetworkAvailable());
        }

        [Fact]
        public void SavedNoteReturnsItsResultToTheReader()
        {
            var reader = AndroidHost.Start<Reader>();
            var intent = new Intent(reader, typeof(AddNotes));
            intent.PutExtra("BookId", "1001");
            intent.PutExtra("pageNo", 4);
            intent.PutExtra("highlight", JsonConvert.SerializeObject(new Highlight { id = 9, text = "a line" }));
            AndroidHost.RunOnMain(() => reader.StartActivityForResult(intent, 1));
            AndroidHost.Pump();

            var notes = Assert.IsType<AddNotes>(AndroidHost.CurrentActivity);
            notes.FindViewById<EditText>(CALLENEX.Droid.Resource.Id.txt_note).Text = "remember this";
            AndroidHost.RunOnMain(() => notes.saveHighlight.PerformClick());
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.ShowingDialogs.Any()));
            AndroidHost.RunOnMain(() => ((AlertDialog)AndroidHost.ShowingDialogs.Last()).GetButton((int)DialogButtonType.Positive).PerformClick());
            AndroidHost.RunUntilIdle();

            Assert.Equal((1, Result.Ok), reader.Received);
            Assert.Same(reader, AndroidHost.CurrentActivity);
            var page = App.DataManager.GetHighlights("1001").Result.Single(p => p.pageNo == 4);
            Assert.Equal("remember this", page.highlights.Single(h => h.text == "a line").note.details);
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

        public class Reader : Activity
        {
            public (int, Result) Received;

            protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
            {
                Received = (requestCode, resultCode);
            }
        }
    }
}
