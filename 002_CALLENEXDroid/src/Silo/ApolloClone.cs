/*
 * Shows a book as one continuous vertical strip. Each entry of the flattened toc.ncx becomes a
 * LinearLayout holding a SiloWebView, with the layout's Id set to the page index, and these
 * layouts are kept in index order inside flipBook within a ScrollView. LoadPage creates the
 * starting page with a WebViewClientForFirstPage; when that page finishes loading, its client
 * calls PreLoadPage for every later index, and those pages use CustomWebViewClient, whose shared
 * counter dismisses the progress dialog. Scroll targets come from summing the heights of the page
 * views before an index. NewPageJSInterface is replaced on every page creation, so forwarded calls
 * reach the newest page's interface.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite.Net;
using Newtonsoft.Json;
using Activity = Android.App.Activity;
using CALLENEX.Droid.Activities;
using System.Threading;
using System.IO;
using System.Xml;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.SupportingClasses;
using Android.App;
using HtmlAgilityPack;
using Android.Graphics.Pdf;
using Android.Util;
using Android.Views.Animations;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using static Android.Support.Design.Widget.Snackbar;
using Android.Support.Design.Widget;
using Android.Text.Style;
using Android.Text;

namespace CALLENEX.Droid.Silo
{
    /// <summary>
    /// Owns the page views in flipBook and turns page indexes into scroll offsets and back. The
    /// full constructor must be used before any page, scroll or JavaScript method, because only it
    /// sets options, _loading and the views those methods dereference.
    /// </summary>
    public class ApolloClone
    {
        Context context;
        LinearLayout outerLayout, flipBook;
        /// <summary>
        /// Shared with the web view clients, which read pages to decide how many pages to preload
        /// and when to dismiss the dialog.
        /// </summary>
        public Options options;
        ScrollView scrollView;
        /// <summary>
        /// Overwritten by every LoadPage and PreLoadPage call, so after preloading it belongs to
        /// the last page created, not to the page on screen. It stays null until the first page is
        /// created, and the forwarding methods below dereference it.
        /// </summary>
        public SiloJSInterface NewPageJSInterface
        {
            get;
            protected set;
        }
        /// <summary>
        /// Holds the indexes of the page being loaded, the last page preloaded and a pending jump;
        /// PreLoading and JumpPage start at -1 and PageIndex at 0.
        /// </summary>
        internal Loading _loading;
        Scroll scroll;
        bool tocJump = false;
        public ProgressDialog progressDialog;
        string productId;

        public ApolloClone(Android.Content.Context context)
        {
            this.context = context;
        }

        
        /// <summary>
        /// The package name serves both as productId for each SiloJSInterface and as the folder
        /// whose OPS directory holds the book files.
        /// </summary>
        public ApolloClone(Context context, List<AllChaptersWithFiles> allpages, string package, LinearLayout flipBook, ScrollView scrollView, LinearLayout outerLayout, ProgressDialog progressDialog)
        {
            this.context = context;
            this.flipBook = flipBook;
            this.scrollView = scrollView;
            this.outerLayout = outerLayout;
            this.progressDialog = progressDialog;
            this.productId = package;
            options = new Options()
            {
                currentPage = 0,
                pages = allpages,
                lazyLoadLimit = 3,
                pageSwitchMarkerOffset = 0.25,
                currentLocation = "",
                fontSize = 12,
               baseUrl = "file://" + new FileManager().GetFullPath(package+ "/OPS/")
            };
            _loading = new Loading()
            {
                PreLoading = -1,
                PageIndex = 0,
                JumpPage = -1
            };
            scroll = new Scroll();
            
        }

        /// <summary>
        /// Builds a two-level table of contents from OPS/toc.ncx: the book title from docTitle, one
        /// chapter per top-level navPoint, and one child per navPoint nested directly under it.
        /// Deeper nesting is only reflected in a child's InnerText.
        /// </summary>
        public TOC ReadNCXFile(string package)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, the XmlDocument does not fetch external DTDs or entities that the
            // NCX may reference.
            document.XmlResolver = null;
            using (Stream stream = File.OpenRead(new FileManager().GetFullPath(package + "/OPS/toc.ncx")))
            {
                document.Load(stream);
            }
            TOC toc = new TOC();
            toc.AndroidChapter = new List<AndroidChapter>();
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                if (node.Name == "docTitle")
                {
                    toc.AndroidBookTitle = node.InnerText;
                }
                if (node.Name == "navMap")
                {
                    foreach (XmlNode navPoint in node.ChildNodes)
                    {
                        if (navPoint.Name == "navPoint")
                        {
                            AndroidChapter chapter = new AndroidChapter();
                            foreach (XmlNode child in navPoint.ChildNodes)
                            {
                                if (child.Name == "navLabel")
                                {
                                    // The chapter title is the text of navLabel's first child,
                                    // normally its text element.
                                    chapter.AndroidChapterTitle = child.FirstChild.InnerText;
                                }
                                if (child.Name == "content")
                                {
                                    // The path is read from the first attribute of content, so it
                                    // depends on src being listed first in that element.
                                    chapter.AndroidChapterContent = child.Attributes[0].Value;
                                }
                            }
                            List<AndroidChapterChilds> childs = new List<AndroidChapterChilds>();
                            foreach (XmlNode subPoint in navPoint.ChildNodes)
                            {
                                if (subPoint.Name == "navPoint")
                                {
                                    AndroidChapterChilds subChapter = new AndroidChapterChilds();
                                    // The child title is the InnerText of the whole nested
                                    // navPoint, so it also includes the text of any content or
                                    // deeper entries inside it.
                                    subChapter.AndroidChildTitle = subPoint.InnerText;
                                    foreach (XmlNode subChild in subPoint.ChildNodes)
                                    {
                                        if (subChild.Name == "content")
                                        {
                                            subChapter.AndroidSubChapterContent = subChild.Attributes[0].Value;
                                        }
                                    }
                                    childs.Add(subChapter);
                                }
                            }
                            chapter.AndroidChapterChilds = childs;
                            toc.AndroidChapter.Add(chapter);
                        }
                    }
                }
            }
            return toc;
        }

        /// <summary>
        /// Flattens the NCX into one reading-order list of pages. A parent that has content is
        /// added before its first child, and each child in a file not yet listed follows as its own entry.
        /// </summary>
        public static List<AllChaptersWithFiles> ReadNCXFileForSingleFile(string package)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            using (Stream stream = File.OpenRead(new FileManager().GetFullPath(package + "/OPS/toc.ncx")))
            {
                document.Load(stream);
            }
            List<AllChaptersWithFiles> chapters = new List<AllChaptersWithFiles>();
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                if (node.Name == "navMap")
                {
                    foreach (XmlNode navPoint in node.ChildNodes)
                    {
                        if (navPoint.Name == "navPoint")
                        {
                            AllChaptersWithFiles chapter = new AllChaptersWithFiles();
                            foreach (XmlNode child in navPoint.ChildNodes)
                            {
                                if (child.Name == "navPoint")
                                {
                                    // The parent's navLabel and content normally come before its
                                    // nested navPoints, so the parent is added once, just before
                                    // its first child. The fresh empty entry that replaces it has
                                    // no path, so later children do not add it again.
                                    if (chapter.ContentPath != null)
                                    {
                                        chapters.Add(chapter);
                                        chapter = new AllChaptersWithFiles();
                                    }
                                    AllChaptersWithFiles subChapter = new AllChaptersWithFiles();
                                    subChapter.Title = child.InnerText;
                                    foreach (XmlNode subChild in child.ChildNodes)
                                    {
                                        if (subChild.Name == "content")
                                        {
                                            subChapter.ContentPath = subChild.Attributes[0].Value;
                                        }
                                    }
                                    // An entry pointing into a file already listed ("chapter2.xhtml#market") gets
                                    // no page of its own, so each chapter file is shown once.
                                    if (!chapters.Any(c => c.ContentPath == subChapter.ContentPath?.Split('#')[0]))
                                    {
                                        chapters.Add(subChapter);
                                    }
                                }
                                else
                                {
                                    if (child.Name == "navLabel")
                                    {
                                        chapter.Title = child.FirstChild.InnerText;
                                    }
                                    if (child.Name == "content")
                                    {
                                        chapter.ContentPath = child.Attributes[0].Value;
                                    }
                                }
                            }
                            // Adds a parent that has no nested navPoints, or whose content appears
                            // after them. Entries without any content path are dropped.
                            if (chapter.ContentPath != null)
                            {
                                chapters.Add(chapter);
                            }
                        }
                    }
                }
            }
            return chapters;
        }
        
        /// <summary>
        /// Creates and loads the page at pageNo, usually the first page shown. Out-of-range indexes
        /// and pages that already have a view return without showing the dialog. The dialog shown
        /// here is dismissed by CustomWebViewClient after the later pages have loaded.
        /// </summary>
        public async void LoadPage(int pageNo)
        {



            if (pageNo < 0 || pageNo >= options.pages.Count())
                return;

            // Resolves an id through Resources.GetIdentifier from the page number's text and looks
            // for a flipBook child with that id. If one is found, the page is treated as already
            // present.
            var addView = (flipBook as LinearLayout).FindViewById(context.Resources.GetIdentifier(pageNo.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));
            if (addView != null)
            {
                return;

            }

            // PagesComplete is reset for this load, and PageIndex becomes the new layout's Id.
            progressDialog.Show();
            _loading.PageIndex = pageNo;
            _loading.PagesComplete = 0;




            AllChaptersWithFiles page = options.pages[pageNo];
            var url = (options.baseUrl == null ? "" : options.baseUrl) + page.ContentPath;

            LinearLayout layout = new LinearLayout(context);
            layout.SetBackgroundColor(Color.White);
            layout.SetMinimumHeight(1100);
           
            var webView = new SiloWebView(context);
            layout.Id = _loading.PageIndex;

            LinearLayout prev = null, next = null;
            
            // Finds the neighbours among the existing pages: next ends as the highest Id below
            // pageNo and prev as the lowest Id above it. For existing Ids 0, 1 and 3 with pageNo
            // 2, next is 1 and prev is 3.
            for (int i = 0; i < flipBook.ChildCount; i++)
            {
                LinearLayout ll = flipBook.GetChildAt(i) as LinearLayout;
                if (pageNo > ll.Id)
                {
                    if (next == null)
                        next = ll;
                    else if (ll.Id > next.Id)
                        next = ll;
                }
                else if (pageNo < ll.Id)
                {
                    if (prev == null)
                        prev = ll;
                    else if (ll.Id < prev.Id)
                        prev = ll;
                }
            }

            LinearLayout.LayoutParams layoutParams=new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            layout.AddView(webView,layoutParams);
            
            LinearLayout.LayoutParams flipbookParms = new  LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            
            WebView.SetWebContentsDebuggingEnabled(true);
            // Inserts the new layout at the index of the following page, pushing that page down,
            // or else just after the preceding page, or else appends it. In the example above,
            // page 2 goes at the index of page 3, which keeps flipBook in index order for the
            // height sums used in scrolling.
            if (prev != null)
            {
                var next2 = flipBook.FindViewById(context.Resources.GetIdentifier(prev.Id.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));
                int index = flipBook.IndexOfChild(next2);

                (prev.Parent as LinearLayout).AddView(layout, index, flipbookParms);
            }
            else if (next != null)
            {
                var next2 = flipBook.FindViewById(context.Resources.GetIdentifier(next.Id.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));
                int index = flipBook.IndexOfChild(next2);

                (next.Parent as LinearLayout).AddView(layout, index + 1, flipbookParms);
            }
            else
            {
                flipBook.AddView(layout, flipbookParms);
            }
            
            // The interface gets the activity cast to BookReader, so the Context passed to the
            // constructor is expected to be a BookReader.
            NewPageJSInterface = new SiloJSInterface(this.context as BookReader, webView, productId, pageNo, this);
            webView.SetWebViewClient(new WebViewClientForFirstPage(this.context, pageNo, this, NewPageJSInterface));
            webView.LoadUrl(url);
            
            webView.Settings.JavaScriptEnabled = true;
            webView.AddJavascriptInterface(NewPageJSInterface, "SiloJSInterface");
            // The method is async void, so callers cannot await the highlight load and any
            // exception from it is not returned to them.
            await NewPageJSInterface.LoadHighlights();
        }

        /// <summary>
        /// Same creation and ordered insertion as LoadPage, without touching the progress dialog.
        /// It records pageNo in _loading.PreLoading and uses CustomWebViewClient, which does not
        /// start further preloads.
        /// </summary>
        internal void PreLoadPage(int pageNo)
        {
            if (pageNo < 0 || pageNo >= options.pages.Count())
                return;

            var addView = (flipBook as LinearLayout).FindViewById(context.Resources.GetIdentifier(pageNo.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));
            if (addView != null)
            {
                return;
            }

            AllChaptersWithFiles page = options.pages[pageNo];
            var url = (options.baseUrl == null ? "" : options.baseUrl) + page.ContentPath;

            
            
            LinearLayout layout = new LinearLayout(context);
            layout.SetBackgroundColor(Color.White);
            layout.SetMinimumHeight(1100);


            var webView = new SiloWebView(context);

            layout.Id = pageNo;

            LinearLayout prev = null, next = null;
            // Recorded before insertion, so PreLoading names the last page whose creation was
            // started, whether or not it has finished loading.
            _loading.PreLoading = pageNo;
            for (int i = 0; i < flipBook.ChildCount; i++)
            {
                LinearLayout ll = flipBook.GetChildAt(i) as LinearLayout;
                if (pageNo > ll.Id)
                {
                    if (next == null)
                        next = ll;
                    else if (ll.Id > next.Id)
                        next = ll;
                }
                else if (pageNo < ll.Id)
                {
                    if (prev == null)
                        prev = ll;
                    else if (ll.Id < prev.Id)
                        prev = ll;
                }
            }
            
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            layout.AddView(webView, layoutParams);
            
            LinearLayout.LayoutParams flipbookParms = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            
            if (prev != null)
            {
                var next2 = flipBook.FindViewById(context.Resources.GetIdentifier(prev.Id.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));
                int index = flipBook.IndexOfChild(next2);
                
                (prev.Parent as LinearLayout).AddView(layout, index, layoutParams);
            }
            else if (next != null)
            {
                var next2 = flipBook.FindViewById(context.Resources.GetIdentifier(next.Id.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));
                int index = flipBook.IndexOfChild(next2);
                
                (next.Parent as LinearLayout).AddView(layout, index + 1, layoutParams);
            }
            else
            {
                flipBook.AddView(layout, flipbookParms);
            }
            WebView.SetWebContentsDebuggingEnabled(true);
            NewPageJSInterface = new SiloJSInterface(this.context as BookReader, webView, productId, pageNo, this);

            webView.SetWebViewClient(new CustomWebViewClient(this.context, pageNo, this, NewPageJSInterface));
            webView.LoadUrl(url);
            webView.Settings.JavaScriptEnabled = true;
            webView.AddJavascriptInterface(NewPageJSInterface, "SiloJSInterface");
        }

        /// <summary>
        /// Scrolls to scrollY, works out which page sits under a marker a quarter of the viewport
        /// below the top, and refreshes the bookmark state for it.
        /// </summary>
        public void TrackScroll(int scrollY)
        {
            scrollView.ScrollTo(0, scrollY);
            // Example: scrollY 2000 and an outerLayout 1200 high give a marker at 2000 + 1200 ×
            // 0.25 = 2300.
            double currentPoint = scrollY + outerLayout.Height * options.pageSwitchMarkerOffset;
            int newPage = 0;
            // Walks from the last page backwards and takes the first page view whose top Y is at
            // or above the marker. If no view qualifies, the page stays 0.
            for (int i = options.pages.Count - 1; i >= 0; i--)
            {
                var view = flipBook.FindViewById(context.Resources.GetIdentifier(i.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));
                if (view != null && (int)currentPoint >= view.GetY())
                {
                    newPage = i;
                    break;
                }
            }

            

            // LoadBookmark on the activity runs only when the page under the marker changes.
            if (newPage != options.currentPage)
            {
                options.currentPage = newPage;
                (context as BookReader).LoadBookmark(options.currentPage);
            }
            int height1 = 0;

            // Sums the heights of all pages before newPage to get the top offset of newPage in the
            // strip. Each of those pages must already have a view, or view.Height fails on null.
            for (int i = 0; i < newPage; i++)
            {
                var view = flipBook.FindViewById(context.Resources.GetIdentifier(i.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));
                int p=view.Height;
                height1 += p;

            }

            // Passes the web view of the current page, the marker position and that page's top
            // offset to the JavaScript interface to locate the bookmark position within the page.
            NewPageJSInterface.GetBookmarkPosition((flipBook.FindViewById(context.Resources.GetIdentifier(newPage.ToString(), "LinearLayout", "mm.com.callenex.mptbooks")) as LinearLayout).GetChildAt(0) as WebView, currentPoint, height1);

     
        }



        /// <summary>
        /// Jumps to the top of the page at position. The lookup finds the first page whose path
        /// ends with that page's path, ignoring case, so it always succeeds and may select an
        /// earlier page with the same suffix. JumpNode is always set to an empty anchor.
        /// </summary>
        public void ScrollTo(int position)
        {
            var href = options.pages[position].ContentPath;
            string anchor = "";
            var path = href;
            int index = -1;
            // A page with a null ContentPath throws here, because ToLower is called on it.
            foreach (var page in options.pages)
            {
                if (page.ContentPath.ToLower().EndsWith(path.ToLower()))
                {
                    index = options.pages.IndexOf(page);
                    break;
                }
            }
            if (index != -1)
            {
                _loading.JumpPage = index;
                _loading.JumpNode = anchor;
                // The scroll uses position, while JumpPage stores the index found by the search.
                JumpToPage(position);
            }
        }
        /// <summary>
        /// Asks the JavaScript interface for the offset of the highlighted element inside its page.
        /// Presumably the answer is used later with ScrollToOffsetApollo.
        /// </summary>
        public void SetExtraOffsetToJump(Highlight currentHighlightedItem)
        {
            var view = flipBook.FindViewById(context.Resources.GetIdentifier(currentHighlightedItem.PageNo.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));
            NewPageJSInterface.GetOffset((view as LinearLayout).GetChildAt(0) as WebView, currentHighlightedItem.id.ToString(), currentHighlightedItem.PageNo);
        }
        /// <summary>
        /// Same as the highlight case, but for a bookmarked element id.
        /// </summary>
        public void SetExtraOffsetToJumpForBm(int pageNo, string bookmarkedId)
        {
            var view = flipBook.FindViewById(context.Resources.GetIdentifier(pageNo.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));
            NewPageJSInterface.GetOffset((view as LinearLayout).GetChildAt(0) as WebView, bookmarkedId, pageNo);
        }
        /// <summary>
        /// Scroll target = sum of the heights of pages 0 to position − 1, plus extraOffset when it
        /// is positive. Example: page heights 1100 and 1500 with extraOffset 41 put position 2 at
        /// 2641. The scroll runs on the UI thread, so this method can be called from JavaScript
        /// interface callbacks.
        /// </summary>
        private void JumpToPage(int position, int extraOffset = 0)
        {
            int totalHeight = 0;
            for (int i = 0; i < position; i++)
            {
                var view = flipBook.FindViewById(context.Resources.GetIdentifier(i.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));
                int height = view.Height;
                totalHeight += height;
            }
            
            if (extraOffset > 0)
            {
                totalHeight += extraOffset;
            }

            (context as Activity).RunOnUiThread(() =>
            {
                scrollView.ScrollTo(0, totalHeight);
            });
        }


        /// <summary>
        /// Runs a script in every page's web view that sets the body font size in pixels, and
        /// stores the size in options. Each flipBook child must be a LinearLayout whose first child
        /// is a SiloWebView.
        /// </summary>
        internal void SetFontSize(int fontSize)
        {
            progressDialog.Show();
            options.fontSize = fontSize;
            for (int i = 0; i < flipBook.ChildCount; i++)
            {
                var webView = (flipBook.GetChildAt(i) as LinearLayout).GetChildAt(0) as SiloWebView;
                // Example: fontSize 16 sets body style fontSize to '16px'.
                webView.LoadUrl("javascript:(function() { var element = document.getElementsByTagName('body');console.log(element[0]);element[0].style.fontSize = '"+fontSize+"px';})()");
            }

            progressDialog.Dismiss();
        }

        /// <summary>
        /// Forwards to the interface of the most recently created page.
        /// </summary>
        public void EnableHighlighting()
        {
            NewPageJSInterface.EnableHighlighting();
        }

        public void DisableHighlighting()
        {
            NewPageJSInterface.DisableHighlighting();
        }

        /// <summary>
        /// Rounds the offset up before adding it. An offset of 40.2 on page 2 scrolls to the
        /// combined height of pages 0 and 1 plus 41.
        /// </summary>
        public void ScrollToOffsetApollo(double offset, int pageNo)
        {
            JumpToPage(pageNo, (int)Math.Ceiling(offset));
        }

        /// <summary>
        /// The whole flipBook is passed on, so the interface can work on every page, not just its
        /// own.
        /// </summary>
        public void HighlightSearchedKyword(string keyword)
        {
            NewPageJSInterface.HighlightSearchedKyword(flipBook, keyword);
        }

        public void RemoveSearchedKeyword()
        {
            NewPageJSInterface.RemoveSearchedKeyword(flipBook);
        }
    }

   

    /// <summary>
    /// Web view client for the page created by LoadPage. After that page loads, it styles it,
    /// injects the scripts and starts creating every later page.
    /// </summary>
    public class WebViewClientForFirstPage : WebViewClient
    {
        Context context;
        int pageNo;
        ApolloClone obj;
        SiloJSInterface NewPageJSInterface;

        /// <summary>
        /// Asset URLs for the bridge script and jQuery. They are added to the page as script tags.
        /// </summary>
        string name = "file:///android_asset/SiloJSInterface.js";
        string jqueryname = "file:///android_asset/JQueryLib.js";

      
        public WebViewClientForFirstPage(Context context, int pageNo, ApolloClone obj, SiloJSInterface NewPageJSInterface)
        {
            this.context = context;
            this.pageNo = pageNo;
            this.obj = obj;
            this.NewPageJSInterface = NewPageJSInterface;
        }
        

        /// <summary>
        /// The first script sets a 5% body margin and limits images to the page width while keeping
        /// their aspect ratio.
        /// </summary>
        public override void OnPageFinished(WebView view, string url)
        {
           view.LoadUrl("javascript:(function() { document.body.style.margin =\"5%\";var element = document.getElementsByTagName('img');for(var i =0; i<=element.length;i++){console.log(element[i]);element[i].style.maxWidth = '100%';element[i].style.height = 'auto';}})()");
            List<string> scripts = new List<string>();
            scripts.Add(jqueryname);
            // Blocks the callback thread for half a second before the script tags are added.
            Thread.Sleep(500);
            scripts.Add(name);
            InjectJS(view,scripts);

            // Runs once per entry in pages and advances the pageNo field each time. Starting from
            // page 0 of five pages, it asks for pages 1 to 5; page 5 is out of range and
            // PreLoadPage ignores it. Because the field itself is advanced, a second
            // OnPageFinished on this client continues from the last number reached.
            foreach (var item in obj.options.pages)
            {
                pageNo++;
                obj.PreLoadPage(pageNo);
            }

            base.OnPageFinished(view, url);
        }
        
        /// <summary>
        /// Appends one script element per URL to the document head, in list order, so the jQuery
        /// tag comes before the bridge script.
        /// </summary>
        public void InjectJS(WebView view, List<string> injectedScripts)
        {
            foreach (var s in injectedScripts)
            {
                view.LoadUrl(
                    "javascript:(function() { var parent = document.getElementsByTagName('head').item(0);"+
                    "var script = document.createElement('script'); script.type = 'text/javascript';"+
                    "script.src = \"" + s + "\";parent.appendChild(script)})()");
            }
        }
        
    }



    /// <summary>
    /// Web view client for preloaded pages. It applies the same styling and script injection and
    /// dismisses the progress dialog after enough pages have finished.
    /// </summary>
    public class CustomWebViewClient : WebViewClient
    {
        Context context;
        int pageNo;
        ApolloClone obj;
        SiloJSInterface NewPageJSInterface;

        string name = "file:///android_asset/SiloJSInterface.js";
        string jqueryname = "file:///android_asset/JQueryLib.js";

        public CustomWebViewClient(Context context, int pageNo, ApolloClone obj, SiloJSInterface NewPageJSInterface)
        {
            this.context = context;
            this.pageNo = pageNo;
            this.obj = obj;
            this.NewPageJSInterface = NewPageJSInterface;
        }

        /// <summary>
        /// Static, so the count is shared by every instance and carries over from one book or load
        /// to the next.
        /// </summary>
        static int pageLoadedCount = 0;
        public override void OnPageFinished(WebView view, string url)
        {
            view.LoadUrl("javascript:(function() { document.body.style.margin =\"5%\";var element = document.getElementsByTagName('img');for(var i =0; i<=element.length;i++){console.log(element[i]);element[i].style.maxWidth = '100%';element[i].style.height = 'auto';}})()");
            List<string> scripts = new List<string>();
            scripts.Add(jqueryname);
            Thread.Sleep(500);
            scripts.Add(name);
            InjectJS(view, scripts);
            
        

            // With five pages, four pages are preloaded and the counter reads 0, 1, 2 and 3 at
            // this check. The dialog closes on the fourth load, when 3 ≥ 5 − 2. The counter is
            // then reset, and the increment after the check leaves it at 1, not 0.
            if (pageLoadedCount >= (obj.options.pages.Count-2))
            {
                pageLoadedCount = 0;
                obj.progressDialog.Dismiss();
            }

            pageLoadedCount++;
            base.OnPageFinished(view, url);
        }
        

        public void InjectJS(WebView view, List<string> injectedScripts)
        {
            foreach (var s in injectedScripts)
            {
                view.LoadUrl(
                    "javascript:(function() { var parent = document.getElementsByTagName('head').item(0);"+
                    "var script = document.createElement('script'); script.type = 'text/javascript';"+
                    "script.src = \"" + s + "\";parent.appendChild(script)})()");
            }
        }
    }
}
