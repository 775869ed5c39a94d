using System.Windows.Forms;

namespace Utils.Dialog
{
    /// <summary>
    /// Asks for a date. Set Date before ShowDialog and read it after DialogResult.OK.
    /// </summary>
    public partial class AskDate : Form
    {
        public AskDate()
        {
            InitializeComponent();
        }

        public DTime Date
        {
            get { return new DTime(picker.Value.Date); }
            set { picker.Value = value.Value; }
        }
    }
}
