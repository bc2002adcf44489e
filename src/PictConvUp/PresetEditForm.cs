/*
 * Lets the user delete stored output-size presets or add the defaults back. Each action edits the
 * controller's configuration list directly, then rebuilds the list box from it. main.Save is
 * called only when the form closes for the UserClosing reason.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PictConvUp
{
    partial class PresetEditForm : Form
    {
        private MainControl main;

        public PresetEditForm(MainControl mainCtrl)
        {
            InitializeComponent();

            main = mainCtrl;

            this.RenewListBox();
        }

        /// <summary>
        /// Rebuilds from scratch, so the list mirrors the configuration after Remove,
        /// OptimizePresets or AddDefaultsPreset.
        /// </summary>
        private void RenewListBox()
        {
            listBoxSize.Items.Clear();
            foreach (var i in main.Configuration.PresetOfSizeOfConvertedImage)
            {
                listBoxSize.Items.Add(new SizeItem() { Size = i });
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Removes by Size value, because the list box items are wrappers built in RenewListBox
            // and not the stored entries. OptimizePresets then runs on the reduced list.
            foreach (var i in listBoxSize.SelectedItems)
            {
                if (i is SizeItem sitem)
                {
                    main.Configuration.PresetOfSizeOfConvertedImage.Remove(sitem.Size);
                }
            }
            main.OptimizePresets();
            this.RenewListBox();
        }

        private void buttonAddDefaults_Click(object sender, EventArgs e)
        {
            this.main.AddDefaultsPreset();
            this.RenewListBox();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void PresetEditForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Other close reasons, such as Windows shutdown or an application exit call, skip the
            // save.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                main.Save();
            }
        }

        /// <summary>
        /// The list box displays each item through ToString, which fills the ResolutionString
        /// resource with width, then height.
        /// </summary>
        struct SizeItem
        {
            public Size Size { get; set; }

            public override string ToString()
            {
                return string.Format(Properties.Resources.ResolutionString, Size.Width, Size.Height);
            }
        }
    }
}
