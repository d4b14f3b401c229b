/*
 * Plain data holders for a table of contents: a book title with a list of chapters. Each chapter
 * holds a title, a content string and a list of child entries with their own title and content.
 */
using System.Collections.Generic;

using Android.Runtime;

namespace CALLENEX.Droid.Silo
{
	public class TOC
	{
		public string AndroidBookTitle {
			get;
			set;
		}

		public List<AndroidChapter> AndroidChapter {
			get;
			set;
		}
	}

	public class AndroidChapter
	{
		public string AndroidChapterTitle {
			get;
			set;
		}

		public string AndroidChapterContent {
			get;
			set;
		}

		public List<AndroidChapterChilds> AndroidChapterChilds {
			get;
			set;
		}
	}

	public class AndroidChapterChilds
	{
		public string AndroidChildTitle {
			get;
			set;
		}

		public string AndroidSubChapterContent {
			get;
			set;
		}
	}
}
