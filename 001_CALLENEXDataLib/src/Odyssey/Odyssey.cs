/*
 * Loads and drives one book viewer. Initialize reads Configuration.xml and then Search.xml, either
 * from the preview URL or from local files through DataManager.FileManager. It then raises
 * OnConfigurationLoaded, or raises BookError if any step throws. The current page is not set here:
 * the constructor subscribes to the UI handler's OnPageTurned and copies each page number it
 * reports. Page queries, the navigation helpers and CalculateDimensions read Configuration, so
 * they can be used only after OnConfigurationLoaded has fired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace CALLENEX.DataLib.Odyssey
{
    public class Odyssey
    {
        public delegate void OdysseyParameterHandler(int id);
        public delegate void OdysseyHandler();

        public event OdysseyHandler OnConfigurationLoaded;
        public event OdysseyHandler OnModeChanged;
        public event OdysseyHandler OnLayoutModeChanged;
        public event OdysseyHandler BookError;

        public bool IsPDF { get; set; }
        public BookConfiguration Configuration { get; set; }
        public Search Search { get; set; }

        /// <summary>
        /// Stays at -1 until the UI reports its first page turn.
        /// </summary>
        public int CurrentPage { get; private set; }
        /// <summary>
        /// Null at the last page: with 10 pages, CurrentPage 9 gives null and CurrentPage 8 gives
        /// 9.
        /// </summary>
        public int? NextPage
        {
            get
            {
                int count = Configuration.Pages.Count;

                return (CurrentPage + 1 < count) ? (CurrentPage + 1) : (int?)null;
            }
        }

        /// <summary>
        /// Null at page 0, and also while CurrentPage is still -1.
        /// </summary>
        public int? PreviousPage { get { return (CurrentPage - 1 >= 0) ? (CurrentPage - 1) : (int?)null; } }

        public string PackageName { get; private set; }
        public Mode Mode { get; private set; }
        public LayoutMode LayoutMode { get; private set; }

        protected Interfaces.ISilo UIHandler { get; set; }

        public Odyssey(Interfaces.ISilo uiHandler)
        {
            UIHandler = uiHandler;
            CurrentPage = -1;

            // Without this handler CurrentPage would stay at -1, and NextPage would always point
            // to page 0.
            UIHandler.OnPageTurned += (page) => CurrentPage = page;
        }

        /// <summary>
        /// As an async void method it returns before loading ends, so callers learn the outcome
        /// only through OnConfigurationLoaded or BookError.
        /// </summary>
        public async void Initialize(string id, bool preview = false, int? previewCount = null)
        {
            IsPDF = false;
            PackageName = id;
            
            try
            {                
                if (preview)
                {
                    using (var httpClient = new HttpClient())
                    {                        
                        // The preview URL is the PreviewBook URL with "{0}" replaced by the
                        // package name, followed by the file name.
                        using (var stream = await httpClient.GetStreamAsync(API.Config.GetFullURL(API.Type.PreviewBook).Replace("{0}", PackageName) + "/Configuration.xml"))
                        {
                            var serializer = new XmlSerializer(typeof(BookConfiguration));
                            Configuration = serializer.Deserialize(stream) as BookConfiguration;
                        }                        
                    }
                }
                else
                {
                    using (var stream = DataManager.FileManager.Read(PackageName + "/Configuration.xml"))
                    {
                        var serializer = new XmlSerializer(typeof(BookConfiguration));
                        Configuration = serializer.Deserialize(stream) as BookConfiguration;
                    }
                }

                // Only previews are trimmed. With previewCount 5, Pages keeps its first five
                // entries, and Chapters keeps those whose page attribute is 5 or less.
                if(Configuration != null && preview && previewCount.HasValue)
                {
                    Configuration.Pages = Configuration.Pages.Take(previewCount.Value).ToList();
                    if (Configuration.Chapters != null)
                        Configuration.Chapters = Configuration.Chapters.Where(x => x.PageNo <= previewCount.Value).ToList();
                }

                if (preview)
                {
                    using (var httpClient = new HttpClient())
                    {
                        using (var stream = await httpClient.GetStreamAsync(API.Config.GetFullURL(API.Type.PreviewBook).Replace("{0}", PackageName) + "/Search.xml"))
                        {
                            var serializer = new XmlSerializer(typeof(Search));
                            this.Search = serializer.Deserialize(stream) as Search;
                        }
                    }
                }
                else
                {
                    using (var stream = DataManager.FileManager.Read(PackageName + "/Search.xml"))
                    {
                        var serializer = new XmlSerializer(typeof(Search));
                        this.Search = serializer.Deserialize(stream) as Search;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in downloading, reading or parsing either file lands here.
                // OnConfigurationLoaded is then not raised, and Configuration may already hold the
                // first file.
                if (BookError != null)
                    BookError();
                return;
            }            

            if (OnConfigurationLoaded != null)
                OnConfigurationLoaded();
        }

        /// <summary>
        /// The mode is set and OnModeChanged is raised inside Task.Run, so the handlers run on a
        /// thread-pool thread, not on the caller's thread.
        /// </summary>
        public async Task SwitchMode(Mode newMode)
        {
            await Task.Run(() =>
            {
                this.Mode = newMode;
                if (OnModeChanged != null)
                    OnModeChanged();
            });
        }

        /// <summary>
        /// As with SwitchMode, the layout mode is set and its event raised on a thread-pool thread.
        /// </summary>
        public async Task SwitchLayoutMode(LayoutMode newMode)
        {
            await Task.Run(() =>
            {
                this.LayoutMode = newMode;

                if (OnLayoutModeChanged != null)
                    OnLayoutModeChanged();
            });
        }

        /// <summary>
        /// page is a zero-based index into Pages; a value out of range throws.
        /// </summary>
        public string GetPageSource(int page)
        {
            return Configuration.Pages[page].FileName;
        }

        public int GetPageCount()
        {
            return Configuration.Pages.Count;
        }

        /// <summary>
        /// Fits a box of the configured aspect ratio into the available area. ActualWidth and
        /// ActualHeight hold the ratio parts, not pixel sizes.
        /// </summary>
        public Dictionary<string, double> CalculateDimensions(double availableWidth, double availableHeight)
        {
            var resultDimension = new Dictionary<string, double>();

            // A ratio without a colon, or with parts that are not integers, throws here.
            int aWidth = Convert.ToInt32(Configuration.AspectRatio.Split(':')[0]);
            int aHeight = Convert.ToInt32(Configuration.AspectRatio.Split(':')[1]);

            resultDimension.Add("ActualWidth", (int)aWidth);
            resultDimension.Add("ActualHeight", (int)aHeight);

            // The choice depends on whether the width at full height fits. With ratio 4:3 in a
            // 1000×600 area, 4×600/3 = 800 ≤ 1000, so the result is 800×600. In an 800×900 area it
            // gives 1200 > 800, so the width is 800 and the height is 3×800/4 = 600.
            if (aWidth * availableHeight / (double)aHeight <= availableWidth)
            {
                resultDimension.Add("Width", aWidth * availableHeight / aHeight);
                resultDimension.Add("Height", availableHeight);
            }
            else
            {
                resultDimension.Add("Width", availableWidth);
                resultDimension.Add("Height", aHeight * availableWidth / aWidth);
            }

            return resultDimension;
        }
    }
}
