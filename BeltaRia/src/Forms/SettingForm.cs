/*
 * Shows the stored export and upload settings in a dialog and saves any the user changed. Load
 * copies each ConfigHelper value into its spinner. OK writes a value back only when it differs
 * from the stored one, then closes with OK. Cancel closes without writing.
 */
using BeltaRia.Util;
using System;
using System.Windows.Forms;

namespace BeltaRia.Forms
{
    public partial class SettingForm : Form
    {
        public SettingForm()
        {
            InitializeComponent();
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            int configValue = ConfigHelper.SuggestSpace;
            int currentValue = (int)numericUpDown_suggest_size.Value;
            // Unchanged values are not assigned, so the setters run only for real edits.
            if (currentValue != configValue)
                ConfigHelper.SuggestSpace = currentValue;

            int thread_count_conf = ConfigHelper.ThreadCount;
            int thread_count = (int)numericUpDown_thread_count.Value;
            if (thread_count != thread_count_conf)
            {
                ConfigHelper.ThreadCount = thread_count;
            }
            
            long part_size_conf = ConfigHelper.PartSizeKB;
            long part_size = (long)numericUpDown_part_size.Value;
            if (part_size != part_size_conf)
            {
                ConfigHelper.PartSizeKB = part_size;
            }
            // Setting DialogResult on a modal form closes it and returns OK to the caller.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Each stored value must lie within its spinner's Minimum and Maximum, or setting Value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private void SettingForm_Load(object sender, EventArgs e)
        {
            numericUpDown_suggest_size.Value = ConfigHelper.SuggestSpace;

            numericUpDown_thread_count.Value = ConfigHelper.ThreadCount;

            numericUpDown_part_size.Value = ConfigHelper.PartSizeKB;
        }
    }
}
