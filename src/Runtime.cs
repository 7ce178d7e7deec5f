/*
 * Holds static state shared across the program: the storage instance, the current list item and
 * column, the user, a TimeLion list, column display info, column widths keyed by name, and the run
 * mode.
 */
using MediaResCommon.Model;
using MediaResCommon.Model.History;
using MediaResCatcher2018.model;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MediaResCatcher2018
{
    public class Runtime
    {
        public static Storage storage = null;

        /// <summary>
        /// Starts at -1, which is below any valid column index.
        /// </summary>
        public static int currentColumnIndex = -1;

        public static ListViewItem currentLvi = null;

        public static GDUser user = null;

        public static List<TimeLion> stack = new List<TimeLion>();

        public static List<ColumnShowInfo> ColumnInfo = null;

        public static Dictionary<string, int> ColumnWidth = new Dictionary<string, int>();

        public static string RunMode = "";
    }
}
