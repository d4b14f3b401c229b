/*
 * Renders an EPUB's chapters as one vertical column of WebViews inside a scrolling layout, keeping
 * only a window of pages around the one in view. The toc.ncx in the package's OPS folder is parsed
 * either into a nested table of contents or into a flat page list, and the flat list feeds the
 * reader's Options. LoadContent and ScrollTo insert one white holder per page into flipBook, kept
 * in page order, and the holder's WebView client calls PageLoaded when the page finishes.
 * PageLoaded works out the current page from the scroll position, then preloads neighbours one at
 * a time and drops holders outside the window. Shared state lives in Options (page list, current
 * page), Loading (preload in progress, pending jump) and Scroll (offset saved around removals).
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CALLENEX.Droid.SupportingClasses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace CALLENEX.Droid.Silo
{
    /// <summary>
    /// Drives the reader for one package. The constructor that takes layouts must be used before
    /// LoadContent, ScrollTo or TrackScroll, because those use flipBook, scrollView, outerLayout,
    /// options and _loading, which the single-argument constructor leaves unset.
    /// </summary>
    public class ApolloEpub
    {
        /// <summary>
        /// Holds the flat page list, the current page index and location, the preload window of
        /// three pages each side, and the 0.25 marker fraction that tracking and jumping share.
        /// </summary>
        Options options;
        /// <summary>
        /// PreLoading is -1 when no preload is being set up, and JumpPage is -1 when no jump is
        /// waiting for a page to finish loading.
        /// </summary>
        private Loading _loading;
        private Context context;
        /// <summary>
        /// Column with one LinearLayout per loaded page, whose Id is the page index; the insertion
        /// logic keeps these children sorted by Id.
        /// </summary>
        private LinearLayout flipBook;
        /// <summary>
        /// scrollView's ScrollY and outerLayout's Height together place the marker line used to
        /// decide which page is current.
        /// </summary>
        private ScrollView scrollView;
        private LinearLayout outerLayout;
        /// <summary>
        /// Offset saved by SaveScroll and used by RestoreScroll; -1 after a restore means nothing
        /// is pending.
        /// </summary>
        Scroll scroll;
        public ApolloEpub(Context context)
        {
            this.context = context;
        }
        /// <summary>
        /// Sets up a reader over allpages rooted at the package's OPS folder; nothing loads until
        /// LoadContent or ScrollTo is called.
        /// </summary>
        public ApolloEpub(Context context, List<AllChaptersWithFiles> allpages, String package, LinearLayout flipBook, ScrollView scrollView, LinearLayout outerLayout)
        {
            this.context = context;
            this.flipBook = flipBook;
            this.scrollView = scrollView;
            this.outerLayout = outerLayout;
            this.options = new Options()
            {
                currentPage = 0,
                pages = allpages,
                lazyLoadLimit = 3,
                pageSwitchMarkerOffset = 0.25,
                currentLocation = "",
                baseUrl = "file://" + new SupportingClasses.FileManager().GetFullPath(package + "/OPS/")
            };
            // PreLoading -1 and JumpPage -1 start the reader idle, with no preload in progress and
            // no pending jump.
            this._loading = new Loading()
            {
                PreLoading = -1,
                PageIndex = 0,
                JumpPage = -1,
            };
            scroll = new Scroll();
            
        }
        /// <summary>
        /// Builds a two-level table of contents from toc.ncx. The text of docTitle becomes the book
        /// title, each top-level navPoint becomes a chapter, and navPoints directly inside it
        /// become its children; deeper levels are not walked.
        /// </summary>
        public TOC ReadNCXFile(String package)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver set, XmlDocument does not fetch external entities or DTDs that the
            // NCX refers to.
            doc.XmlResolver = null;
            Stream toc_ncx_file = System.IO.File.OpenRead(new SupportingClasses.FileManager().GetFullPath(package + "/OPS/toc.ncx"));
            doc.Load(toc_ncx_file);
            TOC toc = new TOC();
            toc.AndroidChapter = new List<AndroidChapter>();
            foreach (XmlNode ncxNode in doc.DocumentElement.ChildNodes)
            {
                if (ncxNode.Name == "docTitle")
                {
                    toc.AndroidBookTitle = ncxNode.InnerText;

                }
                if (ncxNode.Name == "navMap")
                {
                    foreach (XmlNode node in ncxNode.ChildNodes)
                    {
                        if (node.Name == "navPoint")
                        {
                            AndroidChapter androidChapter = new AndroidChapter();
                            foreach (XmlNode mode in node.ChildNodes)
                            {
                                if (mode.Name == "navLabel")
                                {
                                    // The chapter title is the text of navLabel's first child
                                    // node.
                                    androidChapter.AndroidChapterTitle = mode.FirstChild.InnerText;
                                }
                                if (mode.Name == "content")
                                {
                                    // Attributes[0] reads the first attribute of the content
                                    // element, which the code stores as the chapter's target path.
                                    androidChapter.AndroidChapterContent = mode.Attributes[0].Value;
                                }
                            }
                            List<AndroidChapterChilds> childs = new List<AndroidChapterChilds>();
                            foreach (XmlNode childNode in node.ChildNodes)
                            {
                                if (childNode.Name == "navPoint")
                                {
                                    AndroidChapterChilds androidChapterChilds = new AndroidChapterChilds();
                                    // A child's title is the whole InnerText of its navPoint, so
                                    // it joins the label text with the text of any nested
                                    // elements.
                                    androidChapterChilds.AndroidChildTitle = childNode.InnerText;
                                    foreach (XmlNode cNode in childNode.ChildNodes)
                                    {
                                        if (cNode.Name == "content")
                                        {
                                            androidChapterChilds.AndroidSubChapterContent = cNode.Attributes[0].Value;
                                        }
                                    }
                                    childs.Add(androidChapterChilds);
                                }
                            }
                            androidChapter.AndroidChapterChilds = childs;
                            toc.AndroidChapter.Add(androidChapter);
                        }
                    }
                }

            }
            return toc;
        }
        /// <summary>
        /// Flattens navMap into the ordered page list the reader scrolls through, with each
        /// top-level navPoint and each navPoint directly inside it as its own entry. Example: a
        /// navPoint labelled A with content a.html and children B (b.html) and C (c.html) yields
        /// [A, B, C].
        /// </summary>
        public static List<AllChaptersWithFiles> ReadNCXFileForSingleFile(String package)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            Stream toc_ncx_file = System.IO.File.OpenRead(new SupportingClasses.FileManager().GetFullPath(package + "/OPS/toc.ncx"));
            doc.Load(toc_ncx_file);
            List<AllChaptersWithFiles> pages = new List<AllChaptersWithFiles>();
            foreach (XmlNode ncxNode in doc.DocumentElement.ChildNodes)
            {
                if (ncxNode.Name == "navMap")
                {
                    foreach (XmlNode node in ncxNode.ChildNodes)
                    {
                        if (node.Name == "navPoint")
                        {
                            AllChaptersWithFiles androidChapter = new AllChaptersWithFiles();
                            foreach (XmlNode mode in node.ChildNodes)
                            {
                                if (mode.Name == "navPoint")
                                {
                                    // When the first child navPoint appears, the parent is added
                                    // first if its content path is already known, so it comes
                                    // before its children; the reset keeps it from being added
                                    // again at the end.
                                    if (androidChapter.ContentPath != null)
                                    {
                                        pages.Add(androidChapter);
                                        androidChapter = new AllChaptersWithFiles();
                                    }
                                    AllChaptersWithFiles single = new AllChaptersWithFiles();
                                    single.Title = mode.InnerText;
                                    foreach (XmlNode cNode in mode.ChildNodes)
                                    {
                                        if (cNode.Name == "content")
                                        {
                                            single.ContentPath = cNode.Attributes[0].Value;
                                        }
                                    }
                                    // A child entry is added even when it has no content element,
                                    // in which case its ContentPath stays null.
                                    pages.Add(single);
                                }
                                else
                                {
                                    if (mode.Name == "navLabel")
                                    {
                                        androidChapter.Title = mode.FirstChild.InnerText;
                                    }
                                    if (mode.Name == "content")
                                    {
                                        androidChapter.ContentPath = mode.Attributes[0].Value;
                                    }
                                }
                            }
                            // Adds parents that have no child navPoints, or whose content element
                            // came after their children; a parent with no content element is
                            // dropped.
                            if(androidChapter.ContentPath != null)
                            {
                                pages.Add(androidChapter);
                                androidChapter = new AllChaptersWithFiles();
                            }
                        }
                    }
                }

            }
            return pages;
        }
        /// <summary>
        /// Loads the current page, which is 0 after construction, and records the first page's path
        /// as the current location; the client's PageLoaded callback then starts tracking and
        /// preloading.
        /// </summary>
        public void LoadContent()
        {
            LoadPage(this.options.currentPage);
            this.options.currentLocation = this.options.pages[0].ContentPath;
        }
        /// <summary>
        /// Inserts page pageNo into flipBook and starts its load; the work continues asynchronously
        /// in PageLoaded once the WebView finishes.
        /// </summary>
        public void LoadPage(int pageNo)
        {
            // A pageNo equal to pages.Count passes this test, so it still updates PageIndex and
            // PagesComplete before the next test returns.
            if (pageNo < 0 || pageNo > options.pages.Count)
            {
                return;
            }

            _loading.PageIndex = pageNo;
            _loading.PagesComplete = 0;

            if (pageNo < 0 || pageNo >= options.pages.Count)
            {
                return;
            }

            // A holder found under the id resolved from the page number is treated as the page
            // already present, so the page is not loaded twice.
            if (this.flipBook.FindViewById(context.Resources.GetIdentifier(pageNo.ToString(), "LinearLayout", "mm.com.callenex.mptbooks")) != null)
            {
                // don't load if already loaded.
                return;
            }

            // Clears the preload marker and trims holders outside the window around pageNo before
            // the new holder is inserted.
            StopPreload();
            RemoveUnnecessary(pageNo);

            AllChaptersWithFiles page = options.pages[pageNo];
            var url = (options.baseUrl == null ? "" : options.baseUrl) + page.ContentPath;

            LinearLayout holderView = new LinearLayout(this.context);
            holderView.SetBackgroundColor(Color.White);
            holderView.SetMinimumHeight(1100);
            View webView = new WebView(this.context);
            // The holder's Id is the page index; later lookups, ordering and RemoveUnnecessary all
            // depend on it.
            holderView.Id = _loading.PageIndex;
            LinearLayout beforePage = null;
            LinearLayout afterPage = null;

            // Despite their names, afterPage ends as the loaded page with the largest Id below
            // pageNo, and beforePage as the one with the smallest Id above it. Example: children
            // with Ids 2, 3 and 5 and pageNo 4 give afterPage 3 and beforePage 5.
            for (int i = 0; i < flipBook.ChildCount; i++)
            {
                LinearLayout child = this.flipBook.GetChildAt(i) as LinearLayout;

                if (pageNo > child.Id)
                {
                    if (afterPage == null)
                    {
                        afterPage = child;
                    }
                    else if (child.Id > afterPage.Id)
                    {
                        afterPage = child;
                    }
                }
                if (pageNo < child.Id)
                {
                    if (beforePage == null)
                    {
                        beforePage = child;
                    }
                    else if (child.Id < beforePage.Id)
                    {
                        beforePage = child;
                    }
                }
            }
            LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            holderView.AddView(webView, layout);
            LinearLayout.LayoutParams lLayout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // Inserting at beforePage's index, or just past afterPage, keeps the column in
            // ascending page order. With Ids 2, 3 and 5, page 4 goes to index 2, giving 2, 3, 4,
            // 5; an empty column simply appends.
            if (beforePage != null)
            {
                (beforePage.Parent as LinearLayout).AddView(holderView, this.flipBook.IndexOfChild(beforePage), lLayout);
            }
            else if (afterPage != null)
            {
                (afterPage.Parent as LinearLayout).AddView(holderView, this.flipBook.IndexOfChild(afterPage) + 1, lLayout);
            }
            else
            {
                this.flipBook.AddView(holderView, lLayout);
            }
            (webView as WebView).SetWebViewClient(new MyWebViewClientForFirstPage(this.context, pageNo, this));
            (webView as WebView).LoadUrl(url);
        }
        /// <summary>
        /// Called when a page loaded through LoadPage finishes. It makes that page current and
        /// carries out any jump ScrollTo left pending, then tracks the location and preloads
        /// neighbours.
        /// </summary>
        public void PageLoaded(int pageNo)
        {
            this.options.currentPage = pageNo;
            // A pending jump runs only now because the target holder has no position until its
            // page is in the column. JumpPage is cleared before PreLoadPages so that
            // RemoveUnnecessary centres on the current page again.
            if (_loading.JumpPage != -1)
            {
                this.Jump(this._loading.JumpPage, this._loading.JumpNode);
                _loading.JumpPage = -1;
                _loading.JumpNode = null;
                this.TrackCurrentLocation();
                this.PreLoadPages();
                // Applies an offset saved during removals, if one is still pending.
                this.RestoreScroll();
                return;
            }
            this.TrackCurrentLocation();
            this.PreLoadPages();
        }
        /// <summary>
        /// Stops the preload.
        /// </summary>
        private void StopPreload()
        {
            _loading.PreLoading = -1;
        }
        /// <summary>
        /// Builds a holder for a neighbouring page in the same way as LoadPage, but its client does
        /// not call PageLoaded, so finishing this page changes neither the current page nor a
        /// pending jump.
        /// </summary>
        public void PreLoadPage(int pageNo)
        {
            if (pageNo < 0 || pageNo > options.pages.Count)
            {
                return;
            }

            if (pageNo < 0 || pageNo >= options.pages.Count)
            {
                return;
            }

            AllChaptersWithFiles page = options.pages[pageNo];
            var url = (options.baseUrl == null ? "" : options.baseUrl) + page.ContentPath;
            LinearLayout holderView = new LinearLayout(this.context);
            holderView.SetBackgroundColor(Color.White);
            holderView.SetMinimumHeight(1100);
            View webView = new WebView(this.context);
            holderView.Id = pageNo;
            LinearLayout beforePage = null;
            LinearLayout afterPage = null;
            // While PreLoading holds this page, a PreLoadPages call returns early; the marker is
            // cleared once the load has started.
            _loading.PreLoading = pageNo;

            for (int i = 0; i < flipBook.ChildCount; i++)
            {
                LinearLayout child = this.flipBook.GetChildAt(i) as LinearLayout;

                if (pageNo > child.Id)
                {
                    if (afterPage == null)
                    {
                        afterPage = child;
                    }
                    else if (child.Id > afterPage.Id)
                    {
                        afterPage = child;
                    }
                }
                if (pageNo < child.Id)
                {
                    if (beforePage == null)
                    {
                        beforePage = child;
                    }
                    else if (child.Id < beforePage.Id)
                    {
                        beforePage = child;
                    }
                }
            }
            LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            holderView.AddView(webView, layout);
            LinearLayout.LayoutParams lLayout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            if (beforePage != null)
            {
                (beforePage.Parent as LinearLayout).AddView(holderView, this.flipBook.IndexOfChild(beforePage), layout);
            }
            else if (afterPage != null)
            {
                (afterPage.Parent as LinearLayout).AddView(holderView, this.flipBook.IndexOfChild(afterPage) + 1, layout);
            }
            else
            {
                this.flipBook.AddView(holderView, lLayout);
            }
            // This static switch enables remote debugging for every WebView in the app, not just
            // this one.
            WebView.SetWebContentsDebuggingEnabled(true);
            (webView as WebView).SetWebViewClient(new MyWebViewClient(context));
            (webView as WebView).LoadUrl(url);
            (webView as WebView).VerticalScrollBarEnabled = false;
            // LoadUrl returns before the page finishes, so clearing the marker and calling
            // PreLoadPages here goes straight on to the next missing neighbour; the chain ends
            // when PreLoadPages finds no gap.
            _loading.PreLoading = -1;
            PreLoadPages();
        }
        /// <summary>
        /// Fills the window around the current page one page at a time: it returns right after
        /// starting the first missing neighbour, and PreLoadPage calls back here to continue.
        /// </summary>
        private void PreLoadPages()
        {
            int currentIndex = this.options.currentPage;

            if (this._loading.PreLoading != -1)
            {
                return;
            }

            // Trimming first keeps the column within lazyLoadLimit pages of the centre before
            // anything new is added.
            this.RemoveUnnecessary(currentIndex);

            // The step walks offsets -1, 1, -2, 2, -3, 3 and stops at -4 when the limit is 3, so
            // nearer pages load first and the previous page comes before the next. Example:
            // current page 5 of 7 pages tries 4, 6, 3, skips 7, then 2, and skips 8.
            for (int index = -1; Math.Abs(index) <= this.options.lazyLoadLimit; index = index < 0 ? index * -1 : index * -1 - 1)
            {
                int i = currentIndex + index;

                // Offsets that land before the first page, past the last page, or on the current
                // page are skipped.
                if (i < 0 || i == currentIndex || i >= this.options.pages.Count)
                {
                    continue;
                }

                if (this.flipBook.FindViewById(context.Resources.GetIdentifier(i.ToString(), "LinearLayout", "mm.com.callenex.mptbooks")) == null)
                {
                    this.PreLoadPage(i);
                    return;
                }
            }
        }
        /// <summary>
        /// Removes holders whose page Id is more than lazyLoadLimit from the centre, which is the
        /// pending jump target when there is one. With centre 5 and a limit of 3, only pages 2 to 8
        /// stay.
        /// </summary>
        private void RemoveUnnecessary(int currentPage)
        {
            if (_loading.JumpPage >= 0)
            {
                currentPage = _loading.JumpPage;
            }

            // Walking from the last child down keeps the indices of unvisited children unchanged
            // as views are removed.
            for (int i = this.flipBook.ChildCount - 1; i >= 0; i--)
            {
                View child = this.flipBook.GetChildAt(i);
                if (child?.Id < currentPage - this.options.lazyLoadLimit || child?.Id > currentPage + this.options.lazyLoadLimit)
                {
                    // Each removal sits between SaveScroll and RestoreScroll so the current page
                    // keeps its place when holders above it disappear.
                    this.SaveScroll();

                    (child.Parent as LinearLayout).RemoveView(child);

                    this.RestoreScroll();
                }
            }
        }
        /// <summary>
        /// Records, as an integer, the current holder's distance from its parent's Y minus a fixed
        /// 120; it stays 0 if the current page has no holder. Example: parent Y 200 and holder Y 50
        /// give (200 − 120) − 50 = 30.
        /// </summary>
        private void SaveScroll()
        {
            scroll.topDifference = 0;

            var currentView = this.flipBook.FindViewById(context.Resources.GetIdentifier(this.options.currentPage.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));
            if (currentView == null)
            {
                return;
            }

            float topPage = (currentView.Parent as LinearLayout).GetY() - 120;
            scroll.topDifference = (int)topPage - (int)(currentView.GetY());
            return;
        }
        /// <summary>
        /// Scrolls the current holder to its parent's Y minus the saved difference, but only when a
        /// holder exists and the difference is not negative; with the values above that is 200 − 30
        /// = 170. The offset is then set to -1, so later calls do nothing until SaveScroll runs
        /// again.
        /// </summary>
        private void RestoreScroll()
        {
            var currentView = this.flipBook.FindViewById(context.Resources.GetIdentifier(this.options.currentPage.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));

            if (currentView != null && scroll.topDifference >= 0)
            {
                currentView.ScrollTo(0, (int)((currentView.Parent as LinearLayout).GetY()) - scroll.topDifference);
            }

            scroll.topDifference = -1;
            return;
        }
        /// <summary>
        /// Entry point for scroll changes: updates the current page from the scroll position and
        /// tops up the preload window.
        /// </summary>
        public void TrackScroll()
        {
            this.TrackCurrentLocation();
            this.PreLoadPages();
        }
        /// <summary>
        /// Makes current the page with the largest index whose holder's top is at or above a marker
        /// line set a quarter of outerLayout's height below the visible top. It then syncs
        /// currentLocation from that holder's WebView URL. Example: ScrollY 1500 and height 1000
        /// put the marker at 1750, so with holders at 0, 1100 and 2300 the page at 1100 becomes
        /// current.
        /// </summary>
        private void TrackCurrentLocation()
        {
            double scrollPoint = scrollView.ScrollY + (this.outerLayout.Height * options.pageSwitchMarkerOffset);
            // When no holder lies above the marker, page 0 is taken as current.
            int current = 0;
            for (int i = (this.options.pages.Count - 1); i >= 0; i--)
            {
                View view = this.flipBook.FindViewById(context.Resources.GetIdentifier(i.ToString(), "LinearLayout", "mm.com.callenex.mptbooks"));

                if (view != null && scrollPoint >= view.GetY())
                {
                    current = i;
                    break;
                }
            }

            // set current page index
            if (current != this.options.currentPage)
            {
                this.options.currentPage = current;
            }

            // The URL comes from the WebView inside the current holder, or is empty if no holder
            // is found.
            String url = (this.flipBook.FindViewById(context.Resources.GetIdentifier(current.ToString(), "LinearLayout", "mm.com.callenex.mptbooks")) != null) ? ((this.flipBook.FindViewById(context.Resources.GetIdentifier(current.ToString(), "LinearLayout", "mm.com.callenex.mptbooks")) as LinearLayout).GetChildAt(0) as WebView).Url : "";

            // The first page whose ContentPath ends the loaded URL wins, so the index follows the
            // WebView's actual URL; nothing is written when the page and location already match.
            for (int i = 0; i < (this.options.pages.Count); i++)
            {
                if (url.EndsWith(this.options.pages[i].ContentPath))
                {
                    // if current page is same && the new page location is same.
                    if (this.options.currentPage == i && this.options.currentLocation == this.options.pages[i].ContentPath)
                    {
                        break;
                    }

                    this.options.currentPage = i;
                    this.options.currentLocation = this.options.pages[i].ContentPath;
                    break;
                }
            }
        }
        /// <summary>
        /// Finds pages whose ContentPath ends with the path of the page at position, ignoring case.
        /// It scrolls to a match already in the column, or else loads it and leaves the jump
        /// pending for PageLoaded.
        /// </summary>
        public void ScrollTo(int position)
        {
            string chapter = this.options.pages[position].ContentPath;
            string node = "";
            // i holds the index of the latest match seen so far; once it is set, every later
            // iteration tries the jump again with it.
            int i = -1;
            foreach (AllChaptersWithFiles p in options.pages)
            {
                if (p.ContentPath.ToLower().EndsWith(chapter.ToLower()))
                {
                    i = options.pages.IndexOf(p);
                }

                if (i != -1)
                {
                    if (flipBook.FindViewById(context.Resources.GetIdentifier(i.ToString(), "LinearLayout", "mm.com.callenex.mptbooks")) != null)
                    {
                        Jump(i, node);
                        return;
                    }
                    else
                    {
                        // Setting JumpPage also makes RemoveUnnecessary centre its window on the
                        // target while LoadPage trims the column.
                        _loading.JumpPage = i;
                        this._loading.JumpNode = node;
                        this.LoadPage(i);
                    }
                }
            }

            return;
        }
        /// <summary>
        /// Scrolls so the page's holder top sits 1 pixel above the marker line that
        /// TrackCurrentLocation uses, which makes that page current. Example: top 2300 and height
        /// 1000 give relative 249 and a scroll of 2051; the marker is then 2051 + 250 = 2301, just
        /// past 2300.
        /// </summary>
        private void Jump(int pageNo, String node)
        {
            // The holder for pageNo has to be in the column; the cast result is used without a
            // null check.
            float top = ((this.flipBook.FindViewById(context.Resources.GetIdentifier(pageNo.ToString(), "LinearLayout", "mm.com.callenex.mptbooks")) as LinearLayout).GetY());

            int scrollHeight = 0;

            var relative = this.outerLayout.Height * options.pageSwitchMarkerOffset - 1;

            int newPosition = (int)(top + scrollHeight) - (int)relative;

            // A page near the top would give a negative scroll, so the value is clamped to 0.
            if (newPosition < 0)
            {
                newPosition = 0;
            }

            this.scrollView.ScrollTo(0, newPosition);

            // track current location
            if (String.IsNullOrEmpty(node))
            {
                this.TrackCurrentLocation();
            }

            return;
        }
        /// <summary>
        /// Injects a script into each holder's WebView that sets the first body element's font size
        /// to the CSS keyword medium. Null checks skip any child that is not a LinearLayout holding
        /// a WebView.
        /// </summary>
        public void SetFontSize()
        {
            for (int i = 0; i < flipBook.ChildCount; i++)
            {
                ((this.flipBook.GetChildAt(i) as LinearLayout)?.GetChildAt(0) as WebView)?.LoadUrl("javascript:(function() { var element = document.getElementsByTagName('body');" +
                "element[0].style.fontSize = 'medium';" +
                "})()");
            }
        }
    }
    /// <summary>
    /// WebView subclass that hides the horizontal scrollbar and turns on JavaScript when it is
    /// created.
    /// </summary>
    public class MyWebView : WebView
    {
        public MyWebView(Context context) : base(context)
        {
            initView(context);
        }

        private void initView(Context context)
        {
            this.HorizontalScrollBarEnabled = false;
            Settings.JavaScriptEnabled = true;
        }
    }
    /// <summary>
    /// Client for preloaded pages: after loading it limits the page's image width, and it hands web
    /// links to other apps.
    /// </summary>
    public class MyWebViewClient : WebViewClient
    {
        Context context;
        private List<string> injectedScripts = new List<string>();

        public MyWebViewClient(Context context)
        {
            this.context = context;
        }

        public override void OnLoadResource(WebView view, string url)
        {

            base.OnLoadResource(view, url);
        }
        public override void OnPageFinished(WebView view, string url)
        {
            // JavaScript must be on for the javascript: URL below to run. The script styles only
            // the first img element, capping it at the page width with proportional height.
            view.Settings.JavaScriptEnabled = true;
            view.LoadUrl("javascript:(function() { var element = document.getElementsByTagName('img');" +
                    "element[0].style.maxWidth = '100%';element[0].style.height = 'auto';})()");

            base.OnPageFinished(view, url);
        }

        /// <summary>
        /// http and https links are parsed into a view Intent and started as an activity, and
        /// returning true stops the WebView from navigating; any other scheme, including file URLs,
        /// loads in the WebView itself.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            if (url != null && (url.StartsWith("http://") || url.StartsWith("https://")))
            {
                Intent intent = Intent.ParseUri(url, IntentUriType.None);
                context.StartActivity(intent);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    /// <summary>
    /// Client for pages loaded through LoadPage: when a page finishes, it reports its page number
    /// to the reader and then applies the same image styling as MyWebViewClient.
    /// </summary>
    public class MyWebViewClientForFirstPage : WebViewClient
    {
        Context context;
        private int pageNo;
        private List<string> injectedScripts = new List<string>();
        ApolloEpub obj;

        public MyWebViewClientForFirstPage(Context context, int pageNo, ApolloEpub obj)
        {
            this.context = context;
            this.pageNo = pageNo;
            this.obj = obj;
        }

        public override void OnLoadResource(WebView view, string url)
        {

            base.OnLoadResource(view, url);
        }
        public override void OnPageFinished(WebView view, string url)
        {
            // PageLoaded runs first, so tracking and any pending jump happen before the image
            // script is injected.
            obj.PageLoaded(this.pageNo);
            view.Settings.JavaScriptEnabled = true;
            view.LoadUrl("javascript:(function() { var element = document.getElementsByTagName('img');" +
            "element[0].style.maxWidth = '100%';element[0].style.height = 'auto';})()");
            base.OnPageFinished(view, url);
        }
    }

    /// <summary>
    /// Reader settings and position shared by the loading, tracking and jumping methods.
    /// </summary>
    public class Options
    {

        public List<AllChaptersWithFiles> pages { get; set; }

        public int currentPage { get; set; }

        /// <summary>
        /// Content path of the current page, compared against pages so an unchanged location is not
        /// rewritten.
        /// </summary>
        public String currentLocation { get; set; }

        public int fontSize { get; set; }

        public String baseUrl { get; set; }

        /// <summary>
        /// Fraction of outerLayout's height, measured down from the top of the visible area, at
        /// which the marker line sits.
        /// </summary>
        public double pageSwitchMarkerOffset { get; set; }

        /// <summary>
        /// Number of pages kept or preloaded on each side of the centre page.
        /// </summary>
        public int lazyLoadLimit { get; set; }
    }
    /// <summary>
    /// Progress markers for page loading, shared by LoadPage, the preload chain and pending jumps.
    /// </summary>
    public class Loading
    {
        /// <summary>
        /// Page that PreLoadPage is currently inserting, or -1.
        /// </summary>
        public int PreLoading { get; set; }

        public int PageIndex { get; set; }

        public int PageTotal { get; set; }

        public int PagesComplete { get; set; }

        public string PageDirection { get; set; }

        public int AnimationCount { get; set; }

        /// <summary>
        /// Page a ScrollTo call is waiting on, or -1; JumpNode is passed to Jump along with it.
        /// </summary>
        public int JumpPage { get; set; }

        public string JumpNode { get; set; }
    }
    /// <summary>
    /// Pairs a type string with a file name.
    /// </summary>
    public class FileEpub
    {
        public String Type { get; set; }

        public String FileName { get; set; }
    }
    /// <summary>
    /// Pairs a chapter name with a file name.
    /// </summary>
    public class ChapterEpub
    {
        public String Name { get; set; }

        public String FileName { get; set; }
    }
    /// <summary>
    /// PhotoView subclass carrying a page number, a flag for whether its image source is set, and a
    /// cancellation source for work tied to the view.
    /// </summary>
    public class PDFPhotoView : ImageViews.Photo.PhotoView
    {
        public int Page;

        public bool IsSourceSet;

        public System.Threading.CancellationTokenSource Token { get; set; }

        public PDFPhotoView(Context context) : base(context)
        {
        }
    }
    /// <summary>
    /// Carries the offset from SaveScroll to RestoreScroll; -1 means no saved value.
    /// </summary>
    public class Scroll
    {
        public int topDifference { get; set; }

    }
    /// <summary>
    /// Holds two delegate types: one with no arguments and one that receives an old and a new page
    /// number.
    /// </summary>
    public class Silo
    {
        public Silo()
        {
        }
        public delegate void SiloHandler();
        public delegate void SiloDualHandler(int oldPage, int newPage);
    }
}
