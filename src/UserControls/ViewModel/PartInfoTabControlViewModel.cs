/*
 * Backs the part-info tab: it exposes the current part row, its tags and the manufacturer list,
 * and handles the part picture. Images arrive from a file dialog, a drag-and-drop or the
 * clipboard. A file from outside the default images folder is renamed through a dialog, shrunk
 * when larger than the configured maximum size, and stored under the resolved image path, which is
 * then written to the part through the repository. A separate PartInfoTabToolbarClickCommand reads
 * and sets Tags and IsEditVisible here, and a configured placeholder file name stands for "no
 * picture" throughout.
 */
using Microsoft.Win32;
using PartsBin.Configuration;
using PartsBin.Events;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.UserControls.ViewModel.Commands.PartInfoTabVM;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace PartsBin.UserControls.ViewModel
{
    public class PartInfoTabControlViewModel : ViewModelBase
    {
        #region Background Fields
        protected System.Windows.Media.ImageSource _originalImage;
        #endregion

        #region properties
        /// <summary>
        /// toolbar commands
        /// </summary>
        public PartInfoTabToolbarClickCommand PartInfoTabToolbarClickCommand { get; set; }
        

        /// <summary>
        /// manufacturer list for select menu
        /// </summary>
        private DataView _manufacturerView;
        public DataView ManufacturerView
        {
            get { return _manufacturerView; }
            set { SetProperty(ref _manufacturerView, value); }
        }

        /// <summary>
        /// selected manufacturer related
        /// </summary>
        DataRowView _selectedMfg;
        public DataRowView SelectedMfg
        {
            get { return _selectedMfg; }
            set { SetProperty(ref _selectedMfg, value); }
        }

        /// <summary>
        /// whether the line item can be edittable.
        /// </summary>
        bool _isEditVisible;
        public bool IsEditVisible
        {
            get { return _isEditVisible; }
            set { SetProperty(ref _isEditVisible, value); }
        }

        DataRowView _rowView;

        /// <summary>
        /// Refers to the DataRowView held by ComponentManager.CurrentPart, so the Filename the
        /// constructor writes lands in that shared row.
        /// </summary>
        public DataRowView RowView
        {
            get { return _rowView; }
            set { SetProperty(ref _rowView, value); }
        }

        private string _tags;
        public String Tags
        {
            get { return _tags; }
            set { SetProperty(ref _tags, value); }
        }

        public RelayCommand PopupSelectionChangedCommand { get; set; }

        /// <summary>
        /// command used to open manufacturer list
        /// </summary>
        public RelayCommand PopupClickCommand { get; set; }

        public RelayCommand DropCommand { get; set; }

        public RelayCommand ImageButtonClickCommand { get; set; }
        #endregion

        public PartInfoTabControlViewModel()
        {
            RowView = ComponentManager.CurrentPart;
            Tags = ComponentManager.Tags;

            ManufacturerView = MasterRepository._Manufacturer.GetAllAsView();

            // A part without a picture gets the configured placeholder path, which ZoomImage and
            // DeleteImage compare against; a part that already shows it keeps it.
            string imgFile = ConfigMgr.Instance.appProvider.GetKeyValue("NoImageLocation");
            if (RowView.Row["Filename"] == null || RowView.Row["Filename"].ToString() == string.Empty)
            {
                RowView.Row["Filename"] = imgFile;
            }
            else if (RowView.Row["Filename"].ToString() != imgFile)
            {
                // resolve path 
                RowView.Row["Filename"] = FileHelper.ResolveImagePath(RowView.Row["Filename"].ToString());
            }

            ImageButtonClickCommand = new RelayCommand(p => this.ExecuteClickCommand(p), p => true);
            PopupClickCommand = new RelayCommand(p => this.ExecutePopupClickCommand(p), p => true);
            DropCommand = new RelayCommand(p => this.ExecuteDropCommand(p), p => true);
            PartInfoTabToolbarClickCommand = new PartInfoTabToolbarClickCommand(this);
        }

        #region drop command
        /// <summary>
        /// drop event executer, processes a dropped image file
        /// </summary>
        /// <param name="param"></param>
        private void ExecuteDropCommand(object param)
        {
            // Only the first dropped file is used, and only if its extension is .png, .jpg or
            // .bmp. The comparison is case-sensitive, so ".PNG" is ignored.
            DragEventArgs e = param as DragEventArgs;

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // The paths and extension are kept in fields because the queued ProcessDragDrop
                // takes no arguments.
                files = (string[])e.Data.GetData(DataFormats.FileDrop);
                ext = Path.GetExtension(files[0]);

                if (ext == ".png" || ext == ".jpg" || ext == ".bmp")
                {
                    // BeginInvoke queues the dialog work on the dispatcher, so the drop handler
                    // returns before any window opens.
                    this.Dispatcher.BeginInvoke(new Action(ProcessDragDrop));
                }
            }
            // Marked handled whether or not the file was accepted.
            e.Handled = true;
        }

        private string[] files;
        private string ext;

        /// <summary>
        /// A file that already lies in the configured default images folder is stored by its path
        /// without renaming. Any other file goes through the rename dialog and ProcessImage,
        /// keeping its extension: "C:\tmp\a.png" renamed "lm317" becomes "lm317.png" before path
        /// resolution.
        /// </summary>
        private void ProcessDragDrop()
        {
            PartsBin.Views.FileRenameWindow wnd = new PartsBin.Views.FileRenameWindow(files[0]);

            string path = Path.GetDirectoryName(files[0]);
            if (ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultImagesLocation", "value") == path)
            {
                MasterRepository._Part.UpdateImageFile(ComponentManager.CurrentComponentId, files[0]);
                return;
            }

            // file rename then
            bool? result = wnd.ShowDialog();
            if (result == true)
            {
                ProcessImage(files[0], wnd.Filename + ext);
            }
        }
        #endregion

        #region picturebox button commands
        /// <summary>
        /// The button's parameter string selects the action; other values do nothing.
        /// </summary>
        void ExecuteClickCommand(object param)
        {
            switch (param.ToString())
            {
                case "plus":
                    AddImage();
                    break;
                case "delete":
                    DeleteImage();
                    break;
                case "zoom":
                    ZoomImage();
                    break;
                case "clip":
                    ImageFromClipboard();
                    break;
            }
        }
        #endregion

        #region manufacturer popup command
        void ExecutePopupClickCommand(object param)
        {
            PartsBin.Views.ManufacturerSelectWindow wnd = new PartsBin.Views.ManufacturerSelectWindow();
            wnd.ShowDialog();

            // The dialog's choice is read from ComponentManager after the dialog closes; when
            // there is one, its Name is copied into the part row's Manufacturer column.
            SelectedMfg = ComponentManager.SelectedManufacturer;

            if (SelectedMfg != null)
            {
                RowView["Manufacturer"] = SelectedMfg["Name"];
            }
        }
        #endregion

        #region clipboard command
        private void ImageFromClipboard()
        {
            // If a configured size is missing or not a number, TryParse leaves 0, so any image
            // counts as too large and takes the resize path.
            int maxImgWidth = 0, maxImgHeight = 0;

          
            if (System.Windows.Clipboard.ContainsImage())
            {
                BitmapSource bmpSource = System.Windows.Clipboard.GetImage();
                Views.FileRenameWindow wnd = new Views.FileRenameWindow(null);
                bool? result = wnd.ShowDialog();
                if (result == true)
                {
                    // Clipboard images are always saved as .bmp under the entered name, resolved
                    // to a full path before use.
                    string fullPath = FileHelper.ResolveImagePath(wnd.Filename + ".bmp");
                    string imageWidth = ConfigMgr.Instance.settingProvider.GetSingleValue("MaxImageWidth", "value");
                    string imageHeight = ConfigMgr.Instance.settingProvider.GetSingleValue("MaxImageHeight", "value");
                    int.TryParse(imageWidth, out maxImgWidth);
                    int.TryParse(imageHeight, out maxImgHeight);

                    // save the image file, then store it with the part.
                    if (bmpSource.Width > maxImgWidth || bmpSource.Height > maxImgHeight)
                    {
                        // BitmapSource Width and Height are in device-independent units, while
                        // ProcessImage compares pixel sizes. With MaxImageWidth 800, a 1024-wide
                        // image is resized and an 800-wide one is written as is.
                        ImageHelper.ResizeBitmapSource(bmpSource, fullPath, maxImgWidth, maxImgHeight);
                    }
                    else
                    {
                        ImageHelper.BitmapSourceToBitmapImage(bmpSource, fullPath);
                    }
                    MasterRepository._Part.UpdateImageFile(ComponentManager.CurrentComponentId, fullPath);
                }
            }
            else
            {
                MessageHelper.Information("ClipboardEmpty");
            }
        }
        #endregion

        /// <summary>
        /// Opens the viewer only for a real picture; the placeholder is never zoomed.
        /// </summary>
        private void ZoomImage()
        {
            string noImageFilename = ConfigMgr.Instance.appProvider.GetKeyValue("NoImageLocation");
            if (RowView.Row["Filename"].ToString() != noImageFilename)
            {
                Views.ImageViewWindow wnd = new Views.ImageViewWindow(RowView.Row["Filename"].ToString());
                wnd.ShowDialog();
            }
        }

        private void AddImage()
        {
            // open file dialog 
            string imagesDirectory;
            imagesDirectory = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultImagesLocation", "value");

            // Falls back to an "images" folder next to the program when the setting is null, empty
            // or the literal "images".
            if (imagesDirectory == null || imagesDirectory == string.Empty || imagesDirectory == "images")
            {
                imagesDirectory = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "images");
            }

            OpenFileInfo info = FileHelper.OpenFileHelper("Attach Image", "Image Files (*.bmp;*.png;*.jpg)|*.bmp;*.png;*.jpg", imagesDirectory);

            // process image save into target
            if (info.filename != null && info.filename != string.Empty)
            {
                // check if this file is within default image direcgtory
                string path =  Path.GetDirectoryName( info.filename);
                string destPath = info.filename;
                // Plain string comparison of directories. A file picked directly from the images
                // folder is linked in place without copying or resizing.
                if (path == imagesDirectory)
                {
                    // path is default parts reposirtory, just copy the name
                    MasterRepository._Part.UpdateImageFile(ComponentManager.CurrentComponentId, destPath);

                }
                else
                {
                    PartsBin.Views.FileRenameWindow wnd = new PartsBin.Views.FileRenameWindow(null);
                    bool? result = wnd.ShowDialog();
                    // A cancelled rename leaves the part's picture as it was.
                    if (result == true)
                    {
                        string ext = Path.GetExtension(destPath);
                        // Combines the name from the dialog with the source extension: picking
                        // "D:\photos\x.jpg" and typing "cap10u" gives
                        // "<imagesDirectory>\cap10u.jpg".
                        destPath = Path.Combine(imagesDirectory, wnd.Filename) + ext;

                        ProcessImage(info.filename, destPath);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the pixel size through BitmapFrame, then either resizes into the destination or
        /// copies the file unchanged. In both cases destPath is first resolved with
        /// FileHelper.ResolveImagePath, and the resolved path is what is written to the part. The
        /// source stream is opened with FileShare.Read, so the file can be read again while it is
        /// open.
        /// </summary>
        private static void ProcessImage(string srcFullPath, string destPath)
        {
            using (FileStream reader = new FileStream(srcFullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                int maxImgWidth = 0, maxImgHeight = 0;

                BitmapFrame decoder = BitmapFrame.Create(reader);
                int width = decoder.PixelWidth;
                int height = decoder.PixelHeight;

                string imageWidth = ConfigMgr.Instance.settingProvider.GetSingleValue("MaxImageWidth", "value");
                string imageHeight = ConfigMgr.Instance.settingProvider.GetSingleValue("MaxImageHeight", "value");
                int.TryParse(imageWidth, out maxImgWidth);
                int.TryParse(imageHeight, out maxImgHeight);

                // With a maximum of 800 x 600, a 1024 x 500 picture is resized because its width
                // exceeds the limit, while a 640 x 480 one is copied.
                if (width > maxImgWidth || height > maxImgHeight)
                {
                    destPath = FileHelper.ResolveImagePath(destPath);
                    ImageHelper.ResizeImage(srcFullPath, destPath, maxImgWidth, maxImgHeight);
                }
                else
                {
                    // copy the file into local storage
                    destPath = FileHelper.ResolveImagePath(destPath);
                    FileHelper.CopyFile(srcFullPath, destPath, false);
                }
            }

            MasterRepository._Part.UpdateImageFile(ComponentManager.CurrentComponentId, destPath);
        }

        /// <summary>
        /// Refuses when the picture is already the placeholder; otherwise, after confirmation, the
        /// part's file name is set back to the placeholder. No image file is removed here.
        /// </summary>
        private void DeleteImage()
        {
            string noImageFilename = ConfigMgr.Instance.appProvider.GetKeyValue("NoImageLocation");

            if (RowView.Row["Filename"].ToString() == noImageFilename)
            {
                MessageHelper.Error("CannotDelete", "Default Image");
                return;
            }

            if (MessageHelper.ValidateDelete("Part Image"))
            {
                MasterRepository._Part.UpdateImageFile(ComponentManager.CurrentComponentId, noImageFilename);
            }
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
