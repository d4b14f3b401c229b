/*
 * Bridges page JavaScript in a book page WebView to native highlight, note, bookmark and search
 * features. The page script reports either a new text selection or a tapped highlight. The
 * selection JSON is stored and the activity's highlight bar is shown. The bar's highlight button
 * draws the selection back into the page and saves it through App.DataManager, while the note
 * button draws it and opens AddNotes. Saved highlights are loaded into a static list and replayed
 * into the page on request. Instances share the bar's buttons and static state, so a static active
 * instance decides which one handles a click, and a static lock orders saves.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Content.Res;
using System.Threading.Tasks;
using Xamarin.Facebook;
using Android.Views.Animations;
using System;
using Android.Util;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.Linq;
using CALLENEX.DataLib;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using CALLENEX.DataLib.Models;
using Android.Graphics.Pdf;
using Android.Graphics.Drawables;
using Activity = Android.App.Activity;
using Java.Interop;
using Java.IO;
using Android.Net;
using Android.Runtime;
using CALLENEX.DataLib.Interfaces;
using CALLENEX.DataLib.Odyssey;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Silo.Animation;
using CALLENEX.Droid.Silo.Renderers;
using Newtonsoft.Json;
using StateListDrawable = Android.Graphics.Drawables.StateListDrawable;
using CALLENEX.Droid.Adapters;

namespace CALLENEX.Droid.Silo
{
    public class SiloJSInterface : Java.Lang.Object
    {
        private WebView currentPage;
        private Activity context;
        private RelativeLayout highlightOptions;
        private ImageView simpleHighlight;
        private ImageView addNote;
        private string currentSelection;
        /// <summary>
        /// True when currentSelection came from a new text selection; false when it is a copy of an
        /// already saved highlight, in which case the highlight button only dismisses the bar.
        /// </summary>
        private bool isFreshHighlight;
        private string bookId;
        private int pageNo;
        /// <summary>
        /// Static cache filled by LoadHighlights and read by LoadHighlightsPagewise; it is shared
        /// by every instance, so each load replaces what all pages draw from, and it stays null
        /// until the first load.
        /// </summary>
        private static List<HighlightModel> allHighlights;
        /// <summary>
        /// The instance whose page most recently reported a selection; every instance hooks the
        /// same activity-wide buttons, so click handlers return early unless they belong to this
        /// instance.
        /// </summary>
        private static SiloJSInterface activeInstance;
        /// <summary>
        /// Static one-slot lock that serializes the load, add and save in PostHighlight across all
        /// instances, so two overlapping saves cannot both read the same list and lose one
        /// another's addition.
        /// </summary>
        private static readonly System.Threading.SemaphoreSlim highlightLock = new System.Threading.SemaphoreSlim(1, 1);
        private ApolloClone apolloClone;

        public SiloJSInterface(Activity context, WebView currentPage, string bookId, int pageNo , ApolloClone apolloClone)
        {
            this.context = context;
            this.currentPage = currentPage;
            this.bookId = bookId;
            this.pageNo = pageNo;
            this.apolloClone = apolloClone;
            // Found by id on the activity, so every page's instance gets the same views.
            highlightOptions = context.FindViewById<RelativeLayout>(Resource.Id.highlightOptions);
            simpleHighlight = context.FindViewById<ImageView>(Resource.Id.highlight);
            addNote = context.FindViewById<ImageView>(Resource.Id.addNote);
            SetupEvents();
        }

        void SetupEvents()
        {
            highlightOptions.Visibility = ViewStates.Invisible;
            // Removing first keeps a repeated call on this instance from attaching the handler
            // twice; handlers attached by other instances stay in place.
            simpleHighlight.Click -= Highlight;
            simpleHighlight.Click += Highlight;
            addNote.Click -= OpenNotesWindow;
            addNote.Click += OpenNotesWindow;
        }

        [Export]
        [JavascriptInterface]
        public async void OnHighlightSelected(int highlightId)
        {
            var hightlights = await App.DataManager.GetHighlights(bookId);
            var currentHighlightModel = hightlights.FirstOrDefault(x => x.pageNo == pageNo);

            Highlight currentHighlight = currentHighlightModel?.highlights?.FirstOrDefault(p => p.id == highlightId);

            currentSelection = JsonConvert.SerializeObject(currentHighlight);

            isFreshHighlight = false;
            activeInstance = this;
            ShowHighlightBar();
        }

        [Export]
        [JavascriptInterface]
        public void OnSelectionChanged(string data)
        {
            currentSelection = data;
            isFreshHighlight = true;
            activeInstance = this;
            ShowHighlightBar();
        }

        private void Highlight(object sender, EventArgs e)
        {
            if (activeInstance != this || string.IsNullOrWhiteSpace(currentSelection))
            {
                return;
            }

            if (isFreshHighlight)
            {
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };
                var highlight = JsonConvert.DeserializeObject<Highlight>(currentSelection, settings);
                // Tabs and line breaks are stripped from the text before it is handed back to the
                // page script.
                highlight.text = Regex.Replace(highlight.text, @"\t|\n|\r", "");
                // Serializing twice turns the JSON into a quoted JavaScript string literal that
                // JSON.parse in the page then reads; for example {"id":3} becomes "{\"id\":3}".
                currentPage?.LoadUrl($"javascript:HighlightNodes(false,ParseHighlight(JSON.parse({JsonConvert.SerializeObject(JsonConvert.SerializeObject(highlight))})))");
                // Runs without being awaited. It takes currentSelection itself and clears it before
                // saving.
                PostHighlight();
            }

            HideHighlightBar();
        }

        private async void PostHighlight()
        {
            // Copies the selection before the first await because the field is cleared at once and
            // a later selection may overwrite it while this runs.
            var selection = currentSelection;
            currentSelection = null;
            await highlightLock.WaitAsync();
            try
            {
            List<HighlightModel> allHighlights = new List<HighlightModel>();
            allHighlights = await App.DataManager.GetHighlights(bookId);

            foreach (var model in allHighlights)
            {
                model.bookId = int.Parse(bookId);
            }

            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };
            var highlight = JsonConvert.DeserializeObject<Highlight>(selection, settings);

            var note = new Note();
            note.details = null;
            note.url = "Test";

            // Builds a new Highlight from only the location fields and text of the selection, with
            // an empty note and a local timestamp without zone, so other fields in the incoming
            // JSON are not saved.
            var highlightNew = new Highlight();
            highlightNew.id = highlight.id;
            highlightNew.commonAncestorContainer = highlight.commonAncestorContainer;
            highlightNew.startContainer = highlight.startContainer;
            highlightNew.startOffset =  highlight.startOffset;
            highlightNew.endContainer = highlight.endContainer;
            highlightNew.endOffset = highlight.endOffset;
            highlightNew.text = highlight.text;
            highlightNew.note = note;
            highlightNew.date = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

            // Appends to this page's first model when one exists, otherwise creates it; for
            // example the first highlight on page 4 adds a model with pageNo 4 and one entry.
            if (allHighlights.FirstOrDefault(x => x.pageNo == pageNo) == null)
            {
                allHighlights.Add(new HighlightModel()
                {
                    pageNo = pageNo,
                    bookId = int.Parse(bookId),
                    highlights = new List<Highlight>() { highlightNew }
                });
            }
            else
            {
                allHighlights.FirstOrDefault(x => x.pageNo == pageNo).highlights.Add(highlightNew);
            }

            await App.DataManager.SaveHighlights(allHighlights);
            }
            finally
            {
                // Released in finally so a failed load or save does not leave later posts waiting
                // forever.
                highlightLock.Release();
            }
        }

        /// <summary>
        /// Draws the selection into the page, then opens AddNotes with request code 1, passing the
        /// book id, page number and raw selection JSON as extras; this path does not save the
        /// highlight itself.
        /// </summary>
        private void OpenNotesWindow(object sender, EventArgs e)
        {
            if (activeInstance != this || string.IsNullOrWhiteSpace(currentSelection))
            {
                return;
            }

            var intent = new Intent(context, typeof(AddNotes));

            intent.PutExtra("BookId", bookId);
            intent.PutExtra("pageNo", pageNo);
            if(currentSelection!=null){
                var settings = new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                var highlight = JsonConvert.DeserializeObject<Highlight>(currentSelection,settings);
                if (highlight == null)
                {
                    return;
                }
                highlight.text = Regex.Replace(highlight.text, @"\t|\n|\r", "");
                   currentPage?.LoadUrl($"javascript:HighlightNodes(false,ParseHighlight(JSON.parse({JsonConvert.SerializeObject(JsonConvert.SerializeObject(highlight))})))");
                intent.PutExtra("highlight",currentSelection);
                context.StartActivityForResult(intent,1);
            }
            HideHighlightBar();
            currentSelection = null;
        }

        private void ShowHighlightBar()
        {
            // JavaScript interface calls arrive off the UI thread, so visibility changes are
            // posted to it.
            context.RunOnUiThread(() => highlightOptions.Visibility = ViewStates.Visible);
        }

        private void HideHighlightBar()
        {
            context.RunOnUiThread(() => highlightOptions.Visibility = ViewStates.Gone);
        }

        internal void EnableHighlighting()
        {
        }

        internal void DisableHighlighting()
        {
        }

        /// <summary>
        /// Must finish before LoadHighlightsPagewise runs for this page's saved highlights to be
        /// drawn; otherwise the static list is null or holds the previous load.
        /// </summary>
        public async Task LoadHighlights()
        {
            allHighlights = new List<HighlightModel>();
            allHighlights = await App.DataManager.GetHighlights(bookId);
        }

        [Export]
        [JavascriptInterface]
        public void LoadHighlightsFromCS()
        {
                LoadHighlightsPagewise();
        }

        public void LoadHighlightsPagewise()
        {
            if(allHighlights != null)
            {
                // Only the first model matching this page is drawn.
                var allHighlightsForPage = allHighlights.Where(x => x.pageNo == pageNo).ToArray();
                if(allHighlightsForPage.Count() > 0)
                {
                    var highs = allHighlightsForPage[0].highlights.ToArray();
                    foreach (var item1 in highs)
                    {
                        // Each highlight is sent in its own UI-thread call, and the foreach
                        // variable is fresh per iteration, so each lambda draws its own item; the
                        // text cleanup changes the cached object itself.
                        context.RunOnUiThread(() =>
                        {
                            item1.text = Regex.Replace(item1.text, @"\t|\n|\r", "");
                            // Uses the same double serialization as the highlight button, passing
                            // a JSON string and true to LoadHighlight.
                            currentPage.EvaluateJavascript("LoadHighlight(" + JsonConvert.SerializeObject(JsonConvert.SerializeObject(item1)) + ",true)", null);
                        });
                    }
                }
            }
        }  

        public void GetOffset(WebView markParent, string Id, int pageNo)
        {
            markParent.EvaluateJavascript("TestFunction('" + Id + "'," + pageNo + ")", null);
        }  

        [Export]
        [JavascriptInterface]
        public void ScrollToOffset(double offset, double devicePixelRatio, int pageNo)
        {
            apolloClone.ScrollToOffsetApollo(offset * devicePixelRatio,pageNo);
        }

        public void GetBookmarkPosition(WebView webview,double top, double height)
        {
            // top and height are formatted with the current culture and passed to the script as
            // strings.
            webview.EvaluateJavascript("GetBookmarkPosition('" + top + "','" + height + "')", null);
        }

        [Export]
        [JavascriptInterface]
        public void GetCurrentBookmarkId(string currentElementId, string currentElementText)
        {
            (context as BookReader).ShowBookmarkOnPage(currentElementId,currentElementText,pageNo);
        }

        /// <summary>
        /// Each child of parentlayout must be a LinearLayout whose first child is a page WebView.
        /// </summary>
        public void HighlightSearchedKyword(LinearLayout parentlayout, string keyword){
            for(int i=0;i<parentlayout.ChildCount;i++)
            {
                var cocoWebview = (((parentlayout).GetChildAt(i)) as LinearLayout).GetChildAt(0) as WebView;
                // Serializing the keyword makes it a quoted, escaped JavaScript string; null is
                // sent as an empty string.
                cocoWebview.EvaluateJavascript("HighlightAllOccurencesOfString(" + JsonConvert.SerializeObject(keyword ?? "") + ")", null);
            }
        }

        public void RemoveSearchedKeyword(LinearLayout parentlayout){
            for(int i=0;i<parentlayout.ChildCount;i++)
            {
                var cocoWebview = (((parentlayout).GetChildAt(i)) as LinearLayout).GetChildAt(0) as WebView;
                cocoWebview.EvaluateJavascript("RemoveAllHighlights()", null);
            }
        }
    }
}
