/*
 * Edits the note attached to one text highlight of a book page. The page number, book id and the
 * highlight as a JSON string arrive as intent extras, and the note field is filled from that
 * highlight's existing note. Saving loads all stored highlight pages for the book, puts a copy of
 * the highlight with the new note under the page (replacing any entry with the same id), saves the
 * whole list, and shows a success dialog whose OK closes the activity with Result.Ok. A book id of
 * "0" closes the activity at once. Click handlers are detached before being attached, so the
 * repeated setup in OnCreate and OnResume leaves one subscription each.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V7.App;
using Android.Content;
using CALLENEX.DataLib.Models;
using System.Collections.Generic;
using Android.Graphics;
using CALLENEX.Droid.Helpers;
using Newtonsoft.Json;
using static Android.App.ActionBar;
using System.Linq;
using static CALLENEX.Droid.Helpers.App;

namespace CALLENEX.Droid.Adapters
{
    /// <summary>
    /// The activity handles size and orientation changes itself instead of being recreated, stays
    /// in sensor portrait, and pans the window when the keyboard opens.
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", Label = "Add Notes", ConfigurationChanges = ConfigChanges.ScreenSize|ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.SensorPortrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class AddNotes : AppCompatActivity
    {
        string bookId;
        int page;
        /// <summary>
        /// Raw highlight JSON from the "highlight" extra; it is parsed again in both LoadData and
        /// SaveNote.
        /// </summary>
        public string data;
        public Button saveHighlight;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The page number defaults to 0 when the extra is missing.
            page = Intent.GetIntExtra("pageNo",0);
            bookId = Intent.GetStringExtra("BookId");
            data = Intent.GetStringExtra("highlight");
            base.OnCreate(savedInstanceState);
            // Returning here skips SetContentView, so none of the FindViewById lookups below run
            // for this book id.
            if (bookId == "0")
            {
                Finish();
                return;
               
            }
            SetContentView(Resource.Layout.NotesComponent);

            LoadData();
            saveHighlight = FindViewById<Button>(Resource.Id.btn_save);
            // Removing before adding keeps exactly one SaveNote subscription even when this setup
            // runs more than once on the same button.
            saveHighlight.Click -= SaveNote;
            saveHighlight.Click += SaveNote;

            Button cancelHighlight = FindViewById<Button>(Resource.Id.btn_cancel);
            cancelHighlight.Click -= CancelNote;
            cancelHighlight.Click += CancelNote;

            var title = FindViewById<EditText>(Resource.Id.txt_note_title);
            // Only the note body is edited; the title field is hidden.
            title.Visibility = ViewStates.Gone;
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Saving is detached while paused and reattached in OnResume; the cancel handler stays
            // attached.
            saveHighlight.Click -= SaveNote;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Each resume sets the note text back to the note stored in data, whenever that note
            // is non-empty.
            LoadData();
            saveHighlight = FindViewById<Button>(Resource.Id.btn_save);
            saveHighlight.Click -= SaveNote;
            saveHighlight.Click += SaveNote;

            Button cancelHighlight = FindViewById<Button>(Resource.Id.btn_cancel);
            cancelHighlight.Click -= CancelNote;
            cancelHighlight.Click += CancelNote;
        }

        /// <summary>
        /// Parses the highlight while ignoring nulls and unknown members, and fills the note field
        /// only when the existing details are non-empty.
        /// </summary>
        private async void LoadData()
        {
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };
            var highlight = JsonConvert.DeserializeObject<Highlight>(data, settings);
            if (!string.IsNullOrEmpty(highlight?.note?.details))
            {
                FindViewById<EditText>(Resource.Id.txt_note).Text = highlight?.note?.details;
            }
        }

        private void CancelNote(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Called when [back pressed].
        /// </summary>
        public override void OnBackPressed()
        {
            // Reports Result.Ok to the caller before the activity closes.
            SetResult(Result.Ok);
            Finish();
            base.OnBackPressed();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            // The toolbar's Home/up button behaves like the back button.
            if (id == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        private async void SaveNote(object sender, EventArgs e)
        {
            Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(this);
            List<HighlightModel> highLightBooks = await DataManager.GetHighlights(bookId);
            foreach (var item in highLightBooks)
            {
                // Every stored page gets the current book id; int.Parse throws on an id that is
                // not a number.
                item.bookId = int.Parse(bookId);
            }
           
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };
            var highlight = JsonConvert.DeserializeObject<Highlight>(data, settings);
            Note note = new Note();
            note.details = FindViewById<EditText>(Resource.Id.txt_note).Text;
            note.url = "Test";
            // Copies the range fields of the parsed highlight into a new object that carries the
            // new note and the current local time, formatted without a time zone.
            Highlight newHighlight = new Highlight();
            newHighlight.id = highlight.id;
            newHighlight.commonAncestorContainer = highlight.commonAncestorContainer;
            newHighlight.startContainer = highlight.startContainer;
            newHighlight.startOffset = highlight.startOffset;
            newHighlight.endContainer = highlight.endContainer;
            newHighlight.endOffset = highlight.endOffset;
            newHighlight.text = highlight.text;
            newHighlight.note = note;
            newHighlight.date = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // Highlights are grouped by page, and the first group whose pageNo matches is used.
            var highlightPage = highLightBooks.FirstOrDefault(x => x.pageNo == page);
            // With no group for this page yet, a new group holding only this highlight is added.
            if (highlightPage == null)
            {
                HighlightModel newHighlightPage = new HighlightModel();
                newHighlightPage.pageNo = page;
                newHighlightPage.bookId = int.Parse(bookId);
                List<Highlight> highlightList = new List<Highlight>();
                highlightList.Add(newHighlight);
                newHighlightPage.highlights = highlightList;
                highLightBooks.Add(newHighlightPage);
            }
            else
            {
                List<Highlight> highlightList = highLightBooks.FirstOrDefault(x => x.pageNo == page).highlights;
                // An existing highlight with the same id is removed and the new one appended, so
                // [a, b, c] with b edited becomes [a, c, b].
                if(highLightBooks.FirstOrDefault(x => x.pageNo == page).highlights.Any(p => p.id == highlight.id))
                {
                    highlightList.Remove(highlightList?.FirstOrDefault(x => x.id == highlight.id));
                    highlightList.Add(newHighlight);
                }
                else
                {
                    highlightList.Add(newHighlight);
                }
            }

            // The full list for the book is saved in one call; when the save returns false no
            // dialog is shown and the activity stays open.
            if (await DataManager.SaveHighlights(highLightBooks))
            {
                alert.SetTitle("Success");
                alert.SetMessage("Note added successfully.");
                alert.SetPositiveButton("Ok", (senderAlert, args) =>
                {
                    // OK goes through OnBackPressed, so the activity returns Result.Ok and closes.
                    OnBackPressed();
                });
                RunOnUiThread(() =>
                {
                    alert.Show();
                });
            }
        }
    }

}
