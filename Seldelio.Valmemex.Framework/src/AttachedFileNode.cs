/*
 * Wraps an attached-file record as a tree node, keeping the record in Tag and showing its name
 * with image 1.
 */
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
    class AttachedFileNode : TreeNode
    {
        public AttachedFileNode(AttachedFile document)
        {
            Tag = document;

            Text = document.Name;
            ImageIndex = 1;
            SelectedImageIndex = 1;
        }

        public AttachedFile AttachedFile
        {
            get
            {
                // Yields null if Tag was later replaced by anything other than an AttachedFile.
                return this.Tag as AttachedFile;
            }
        }
    }
}
