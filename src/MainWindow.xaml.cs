/*
 * Code-behind for the main window: files chosen through the menu load into the static _logs
 * through LogLoader, and the list view shows them. Selecting an entry re-parses its raw Content
 * into the JSON tree and message box. Searches filter by a case-insensitive substring of that raw
 * text. _fileFullNames keeps the last chosen files so Reload can read them again, and each load or
 * search updates the status counts.
 */
namespace Microsoft.Commerce.Tools.LogExplorer
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Microsoft.Commerce.Tools.LogExplorer.Helper;
    using Microsoft.Win32;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Both are static, so every MainWindow instance shares the loaded entries and the file
        /// list.
        /// </summary>
        private static ObservableCollection<LogEntity> _logs;
        private LogEntity _selectedLogEntity;
        private static string[] _fileFullNames;

        public MainWindow()
        {
            InitializeComponent();
            Init();
        }

        private void LogView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (LogView.SelectedItem == null)
            {
                _selectedLogEntity = null;
            }
            else
            {

                _selectedLogEntity = (LogEntity)LogView.SelectedItem;
                // A fresh JsonHelper is built from the stored line on each selection. A line
                // without a Message property gives null from GetAttribute.
                JsonHelper jParser = new JsonHelper(_selectedLogEntity.Content);
                treeViewLog.ItemsSource = jParser.GetTreeNodeEntity();

                tbMessage.Text = jParser.GetAttribute("Message");

            }
        }

        private void treeViewLog_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (treeViewLog.SelectedItem == null) return;
            TreeNodeEntity node = treeViewLog.SelectedItem as TreeNodeEntity;
            // A branch node shows its property name and a leaf shows its value, as set in
            // JsonHelper.GetChildren.
            tbMessage.Text = node.Value;
        }


        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            var keyword = tbSearch.Text.Trim();
            if (string.IsNullOrWhiteSpace(keyword))
            {
                // An emptied box shows every entry again.
                LogView.ItemsSource = _logs;
                ShowResultMessage(_logs);
                return;
            }

            if (_logs == null || _logs.Count == 0) return;
            // Where is deferred, so the list view and both counts in ShowResultMessage each run
            // the filter again over _logs.
            var result = _logs
                .Where(log => log.Content.ToLowerInvariant().Contains(keyword.ToLowerInvariant()));

            LogView.ItemsSource = result;

            ShowResultMessage(result);
        }

        private void btnCancelSearch_Click(object sender, RoutedEventArgs e)
        {
            tbSearch.Text = string.Empty;
            if (_logs == null || _logs.Count == 0) return;

            ShowResultMessage(_logs);
            LogView.ItemsSource = _logs;
        }

        private void tbSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every key release, so the list filters as the user types.
            btnSearch_Click(null, null);
        }

        #region Menu

        private void menuFile_SelectFiles_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "Log Files(*.log;*.wtl)|*.log;*.wtl|Text Files(*.txt)|*.txt|All Files(*.*)|*.*";
            fileDialog.InitialDirectory = string.Empty;
            fileDialog.CheckFileExists = true;
            fileDialog.CheckPathExists = true;
            fileDialog.ValidateNames = true;
            fileDialog.Multiselect = true;
            // A cancelled dialog returns here, keeping the current logs and the files Reload reads.
            if (fileDialog.ShowDialog() != true) return;

            // Kept so Reload can read the same paths later.
            _fileFullNames = fileDialog.FileNames;
            if (_fileFullNames == null || _fileFullNames.Length == 0) return;

            // Init clears the search box first, so the newly loaded list is shown unfiltered.
            Init();
            _logs = LogLoader.ReadFromFile(_fileFullNames);
            LogView.ItemsSource = _logs;
            ShowResultMessage(_logs);
        }

        private void menuFile_Reload_Click(object sender, RoutedEventArgs e)
        {
            // Rereads the remembered files from the start, so lines appended since the last load
            // appear and ids are renumbered from 1.
            if (_fileFullNames == null || _fileFullNames.Length == 0) return;

            Init();
            _logs = LogLoader.ReadFromFile(_fileFullNames);
            LogView.ItemsSource = _logs;
            ShowResultMessage(_logs);
        }

        private void menuSearch_Error_Click(object sender, RoutedEventArgs e)
        {
            // Level 2 is Error in LogLevel's order. This matches only lines whose raw JSON
            // contains exactly "Level":2, with no space after the colon.
            tbSearch.Text = "\"Level\":2";
            btnSearch_Click(null, null);
        }

        private void menuSearch_ActivityId_Click(object sender, RoutedEventArgs e)
        {
            if (_selectedLogEntity != null)
            {
                tbSearch.Text = _selectedLogEntity.ActivityId.ToString();
                btnSearch_Click(null, null);
            }
            else
            {
                tbSearch.Text = string.Empty;
            }
        }

        private void menuSearch_CancelSearch_Click(object sender, RoutedEventArgs e)
        {
            btnCancelSearch_Click(null, null);
        }

        #endregion

        private void Init()
        {
            this.tbSearch.Text = string.Empty;
            this.txtStatusMessage.Content = string.Empty;
            this.tbMessage.Text = string.Empty;
            this.treeViewLog.ItemsSource = null;
        }

        private void ShowResultMessage(IEnumerable<LogEntity> result)
        {
            if (result == null) return;
            var count = result.Count();
            var errorCount = result.Count(log => log.Level == LogLevel.Error);
            // Only Error counts as an error here, not Critical. For example, ten entries with two
            // Error and one Critical read "Load 10 logs totally, including 2 error logs".
            txtStatusMessage.Content = $"Load {count} logs totally, including {errorCount} error logs";
        }
    }
}
