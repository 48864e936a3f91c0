/*
 * Holds a snapshot of a DataGridView's editing state: three lists, the edit text and its selection
 * range, the current cell, the row count, the selected cells and an edit-mode flag.
 */
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;

namespace WindowsApplication1
{
    public class TSymBackup
    {
        /// <summary>
        /// Creates the three lists empty, so callers can add to them right away.
        /// </summary>
        public TSymBackup()
        {
            List_AliasBackup = new ArrayList();
            List_DevNameBackup = new ArrayList();
            List_CmtBackup = new ArrayList();
        }
        /// <summary>
        /// Runs only when the garbage collector finalizes the object, at no fixed time.
        /// </summary>
        ~TSymBackup()
        {
            List_AliasBackup.Clear();
            List_AliasBackup = null;

            List_DevNameBackup.Clear();
            List_DevNameBackup = null;

            List_CmtBackup.Clear();
            List_CmtBackup = null;
        }

        public System.Collections.ArrayList List_AliasBackup;
        public System.Collections.ArrayList List_DevNameBackup;
        public System.Collections.ArrayList List_CmtBackup;
        public string EditText;
        public int SelLength;
        public int SelStart;
        public DataGridViewCell CurrentCell;        // zuletzt editierte Zelle. Benötigt für ESC nach UP/ENTER/DOWN
        public int RowCount;                        // Reihen-Anzahl
        /// <summary>
        /// Holds the selection collection itself, not a count.
        /// </summary>
        public DataGridViewSelectedCellCollection SelectedCells;// zugehörige Zellenanzahl
        public bool EditMode;
    }
}
