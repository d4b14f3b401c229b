/*
 * Tutorial flags keyed by Id.
 */
namespace CALLENEX.DataLib.Models
{
    public class TutorialModel
    {
        public int Id { get; set; }

        public bool ShowLauchTutorial { get; set; }

        /// <summary>
        /// Has no setter and always returns true, so this flag cannot be turned off through the
        /// model.
        /// </summary>
        public bool ShowReaderTutorial { get { return true; } }
    }


}
