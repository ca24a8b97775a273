using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace VelraLia
{
    public partial class FanItems : Window
    {
        /// <summary>
        /// Disposed and reset after loads and counts. The shown code never assigns it a source.
        /// </summary>
        CancellationTokenSource cancellationToken = null;
        public FanProject objFanProject;
        public string sFanxFilePath;
        public string sRevitVersionNumber;

        /// <summary>
        /// Keyed by FanItemNo. An entry means that fan's load is pending and can still be
        /// cancelled.
        /// </summary>
        public Dictionary<string, CancellationTokenSource> dicRunningTasks = new Dictionary<string, CancellationTokenSource>();

        private EventHandlerWithStringArg mExternalMethodStringArg;
        private EventHandlerWithWpfArg mExternalMethodWpfArg;

        private bool bLoadTypeAll = false;

        private ListSortDirection gridSortDirection;
        private string gridSortMemberPath;
        public int iMechanicalEquipmentCount = 0;

  /// <summary>
  /// The window starts with the progress bar shown and the header buttons disabled, until
  /// Window_Loaded finishes.
  /// </summary>
  public FanItems(EventHandlerWithStringArg evExternalMethodStringArg, EventHandlerWithWpfArg eExternalMethodWpfArg)
        {
            InitializeComponent();
            this.SizeChanged += WindowSizeChanged;

            mExternalMethodStringArg = evExternalMethodStringArg;
            mExternalMethodWpfArg = eExternalMethodWpfArg;

            ShowProgressAndHideData();
            DisableHeaderButtons();
        }

        #region Events

        private void WindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The grid is left-aligned, so its width is set from the window width.
            dataGridFanItems.Width = e.NewSize.Width;
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The file is read only when a path was set before the window loaded. Otherwise
            // objFanProject is shown as it was passed in.
            if (sFanxFilePath != null && sFanxFilePath != "")
            {
                await ReadFanxFile();
            }

            // Fixed one-second pause before the data replaces the progress bar.
            await Task.Delay(1000);

            HideProgressAndShowData();
            EnableHeaderButtons();

            // The XAML opens the window topmost. It is released once the data is shown so Revit
            // windows can come in front.
            Topmost = false;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The project is saved before the external events are disposed, so the
            // application-level copy survives closing.
            TempSaveProjectAndFanDetails();

            mExternalMethodStringArg._revitEvent.Dispose();
            mExternalMethodStringArg._revitEvent = null;
            mExternalMethodStringArg = null;

            mExternalMethodWpfArg._revitEvent.Dispose();
            mExternalMethodWpfArg._revitEvent = null;
            mExternalMethodWpfArg = null;

            base.OnClosing(e);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the fanx file and returns Project Data
        /// </summary>
        private async Task ReadFanxFile()
        {
            // The file is parsed on a pool thread. The current objFanProject is passed in and
            // replaced by the result.
            objFanProject = await Task.Run(() => ReadFanData.ReadfanxRevitFanProjectData(sFanxFilePath, objFanProject));

            // The fan list must be set before the request is made and raised, because the handler
            // reads selectedfans.
            mExternalMethodWpfArg.selectedfans = objFanProject.FanItemList;
            mExternalMethodWpfArg.RevitRequest.Make(RevitRequestId.Check_FamilySymbols);

            // Raise is called on a pool thread, and this step does not wait for a Revit response.
            await Task.Run(() =>
            {
                mExternalMethodWpfArg.Raise(this);
            });

            TempSaveProjectAndFanDetails();
        }

        private void ShowProgressAndHideData()
        {
            grdDataGridError.Visibility = Visibility.Collapsed;
            spnlProjectDetails.Visibility = Visibility.Collapsed;
            dataGridFanItems.Visibility = Visibility.Collapsed;
            windowLoadingProgress.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Requires objFanProject to be non-null. A null or empty fan list shows the "no items"
        /// panel instead of the grid.
        /// </summary>
        private void HideProgressAndShowData()
        {
            SetProjectDetails();
            GridviewDataBind();

            windowLoadingProgress.Visibility = Visibility.Collapsed;
            spnlProjectDetails.Visibility = Visibility.Visible;


            if (objFanProject.FanItemList != null && objFanProject.FanItemList.Count > 0)
            {

 dataGridFanItems.Visibility = Visibility.Visible;
                grdDataGridError.Visibility = Visibility.Collapsed;
            }
            else
            {
                dataGridFanItems.Visibility = Visibility.Collapsed;
                grdDataGridError.Visibility = Visibility.Visible;
            }
        }

        private void TempSaveProjectAndFanDetails()
        {
            // Publishes the current project to the application-level field, so it can be used
            // after this window closes.
            RevitExternalApplication.objFanProjectData = objFanProject;
        }

        public void SetProjectDetails()
        {
            if (objFanProject != null)
            {
                txtProjectName.Text = objFanProject.ProjectName;
                txtBuilder.Text = objFanProject.Builder;
                txtContractor.Text = objFanProject.Contractor;
                txtQuoteNumber.Text = objFanProject.QuoteNumber;
                txtRevision.Text = objFanProject.Revision;
                txtQuoteDate.Text = objFanProject.QuoteDate;
                txtFileName.Text = objFanProject.FileName;
                txtFolderName.Text = objFanProject.FolderName;

                txtProjectName.ToolTip = objFanProject.ProjectName;
                txtBuilder.ToolTip = objFanProject.Builder;
                txtContractor.ToolTip = objFanProject.Contractor;
                txtQuoteNumber.ToolTip = objFanProject.QuoteNumber;
                txtRevision.ToolTip = objFanProject.Revision;
                txtQuoteDate.ToolTip = objFanProject.QuoteDate;
                txtFileName.ToolTip = objFanProject.FileName;
                txtFolderName.ToolTip = objFanProject.FolderName;
            }
        }

        public void GridviewDataBind()
        {
            // An empty or null list leaves the previous ItemsSource bound.
            if (objFanProject.FanItemList != null && objFanProject.FanItemList.Count > 0)
            {
                CollectionViewSource gridSearch = new CollectionViewSource();
                gridSearch.Source = (objFanProject.FanItemList);

                dataGridFanItems.ItemsSource = gridSearch.View;
                dataGridFanItems.Items.Refresh();

                dataGridFanItems.SelectedItem = null;
            }
        }

        private void DisableHeaderButtons()
        {
            OpenButton.IsEnabled = false;
            ReloadButton.IsEnabled = false;
            RefreshButton.IsEnabled = false;
        }

        private void EnableHeaderButtons()
        {
            OpenButton.IsEnabled = true;
            ReloadButton.IsEnabled = true;
            RefreshButton.IsEnabled = true;
        }

        private void DataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            // Each click cycles the column through none, ascending, descending and back to none.
            if (e.Column.SortDirection == null)
            {
                e.Column.SortDirection = ListSortDirection.Ascending;
            }
            else if (e.Column.SortDirection == ListSortDirection.Ascending)
            {
                e.Column.SortDirection = ListSortDirection.Descending;
            }
            else
            {
                e.Column.SortDirection = null;
            }

            // A cleared sort (null) is stored as Ascending, because GetValueOrDefault returns the
            // enum's zero value.
            this.gridSortDirection = e.Column.SortDirection.GetValueOrDefault();
            this.gridSortMemberPath = e.Column.SortMemberPath;
        }

        private void dataGridFanItems_MouseEnter(object sender, MouseEventArgs e)
        {
            DataGridRow row = sender as DataGridRow;
            if (row != null)
            {
                row.Background = Brushes.LightBlue;
            }
        }

        private void dataGridFanItems_MouseLeave(object sender, MouseEventArgs e)
        {
            DataGridRow row = sender as DataGridRow;
            if (row != null)
            {
                // ClearValue returns the row to its styled background instead of setting a fixed
                // brush.
                row.ClearValue(Control.BackgroundProperty);
            }
        }

        /// <summary>
        /// Runs on PreviewMouseDown. Other columns lose their indicator, and the clicked column
        /// only toggles between ascending and descending, never back to none.
        /// </summary>
        private void ColumnHeader_Click(object sender, MouseButtonEventArgs e)
        {
            if (sender is DataGridColumnHeader header && header.Column != null)
            {
                DataGridColumn clickedColumn = header.Column;

                // Clear sort direction indicators from all other columns
                foreach (DataGridColumn column in dataGridFanItems.Columns)
                {
                    if (column != clickedColumn)
                    {
                        column.SortDirection = null;
                    }
                }

                // Toggle sort direction based on the current direction of the clicked column
                if (clickedColumn.SortDirection == ListSortDirection.Ascending)
                {
                    clickedColumn.SortDirection = ListSortDirection.Descending;
                }
                else
                {
                    clickedColumn.SortDirection = ListSortDirection.Ascending;

                }
            }
        }

        #endregion

        #region GridView Buttons

        /// <summary>
        /// Fan Row- Load Button Handler
        /// </summary>
        private async void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            // this is because of the cancel task delay if user clicked multiple times
            if (bLoadTypeAll || dicRunningTasks.Count > 0)
                return;

            Button btnLoad = sender as Button;
            if (btnLoad == null)
                return;

            bLoadTypeAll = false;
            var selectedCellFanData = btnLoad?.DataContext as FanData;
            DataGridRow currentRow = DataGridRow.GetRowContainingElement(btnLoad);
            // The row index is used below to leave this row's own button unchanged.
            int rowThisIndex = dataGridFanItems.ItemContainerGenerator.IndexFromContainer(currentRow);
            if (currentRow != null)
            {
                DataGridCellsPresenter currentPresenter = FindVisualChild<DataGridCellsPresenter>(currentRow);
                // The first cell holds the template with the Load and Cancel buttons. A null cell
                // gives a null button, because the child search yields nothing for null.
                DataGridCell currentCell = (currentPresenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell);
                Button btnCancel = FindTheButtonInCellByName(currentCell, "btnCancel");

                btnLoad.Visibility = Visibility.Collapsed;
                if (btnCancel != null)
                {
                    btnCancel.Visibility = Visibility.Visible;
                    btnCancel.IsEnabled = true;
                }

                if (dicRunningTasks.ContainsKey(selectedCellFanData.FanItemNo))
                {
                    foreach (var pair in dicRunningTasks)
                    {
                        dicRunningTasks[pair.Key].Cancel();
                    }
                    if (dicRunningTasks != null && dicRunningTasks.Count > 0)
                        dicRunningTasks.Clear();
                }
                else
                {
                    CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                    dicRunningTasks.Add(selectedCellFanData.FanItemNo, cancellationTokenSource);

                    try
                    {
                        DisableHeaderButtons();
                        // Already on the UI thread, so Invoke runs the delegate synchronously.
                        this.Dispatcher.Invoke(() =>
                        {
                            foreach (var item in dataGridFanItems.Items)
                            {
                                // Only realized rows are changed. Other rows with a status above
                                // zero lose their Click handler so they cannot start a second
                                // load, but the clicked row keeps its handler.
                                if (dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow dataGridRow)
                                {
                                    DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(dataGridRow);
                                    DataGridCell cell = (presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell);

                                    Button loadButton = FindTheButtonInCellByName(cell, "btnLoad");
                                    var selectedFan = loadButton?.DataContext as FanData;

                                    if (selectedFan != null && loadButton != null)
                                    {
                                        if (selectedFan.ItemStatus > 0 
                                            && loadButton != null 
                                            && rowThisIndex != dataGridRow.GetIndex())
                                        {
                                            loadButton.IsEnabled = false;
                                            loadButton.Click -= new RoutedEventHandler(btnLoad_Click);
                                        }
                                    }
                                }
                            }
                        });

                        try
                        {
                            // Only the clicked fan is sent to the Revit request.
                            mExternalMethodWpfArg.selectedfans = objFanProject.FanItemList.Where(m => m.FanItemNo == selectedCellFanData.FanItemNo).ToList();

                            // This pause is the only window in which Cancel can stop a single
                            // load.
                            await Task.Delay(1000);

                            // Cancel removes the entry during the one-second pause above, so a
                            // missing or cancelled entry ends the handler without sending any
                            // request. This return also skips clearing the grid selection at the
                            // end.
                            if (!dicRunningTasks.ContainsKey(selectedCellFanData.FanItemNo) ||
                                dicRunningTasks.ContainsKey(selectedCellFanData.FanItemNo) && dicRunningTasks[selectedCellFanData.FanItemNo].Token.IsCancellationRequested)
                            {
                                return;
                            }
                            else
                            {
                                mExternalMethodWpfArg.ResetRevitResponse();

                                mExternalMethodWpfArg.RevitRequest.Make(RevitRequestId.Load_FamilySymbol);

                                // The entry is removed before the request goes to Revit, so a
                                // Cancel click from here on finds no entry and the load still
                                // completes.
                                if (dicRunningTasks != null && dicRunningTasks.Count > 0)
                                    dicRunningTasks.Clear();

                                // Raising the request and blocking on the Revit response both
                                // happen on a pool thread, so the window stays responsive while
                                // Revit works.
                                await Task.Run(() =>
                                {
                                    mExternalMethodWpfArg.Raise(this);
                                    mExternalMethodWpfArg.WaitForRevitResponse();
                                });

                                // Expects the fan number to still be in FanItemList.
                                DataGridUpdateWithLoad(objFanProject.FanItemList.Where(m => m.FanItemNo == selectedCellFanData.FanItemNo).FirstOrDefault());
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            Console.WriteLine("Loading operation canceled.");
                        }
                    }
                    catch (TaskCanceledException)
                    {
                        Console.WriteLine("Operation canceled for ID: " + selectedCellFanData.FanItemNo);
                    }
                }
            }

            dataGridFanItems.SelectedItem = null;
        }

        /// <summary>
        /// Restores the Load button of currentFan, hides its Cancel button, then re-enables or
        /// disables every other eligible row depending on bLoadTypeAll. Expects currentFan to be
        /// non-null.
        /// </summary>
        public void DataGridUpdateWithLoad(FanData currentFan)
        {
            this.Dispatcher.Invoke(() =>
            {
                foreach (var item in dataGridFanItems.Items)
                {
                    if (dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow dataGridRow)
                    {
                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(dataGridRow);
                        DataGridCell cell = (presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell);

                        Button btnLoad = FindTheButtonInCellByName(cell, "btnLoad");
                        Button btnCancel = FindTheButtonInCellByName(cell, "btnCancel");
                        var selectedFan = btnLoad?.DataContext as FanData;

                        if (selectedFan != null && selectedFan.ItemStatus > 0 && btnLoad != null)
                        {
                            if (selectedFan.FanItemNo == currentFan.FanItemNo)
                            {
                                btnLoad.Visibility = Visibility.Visible;
                                btnLoad.Content = currentFan.ItemLabel;

                                btnCancel.Visibility = Visibility.Collapsed;
                                btnCancel.IsEnabled = false;
                            }

                            if (!bLoadTypeAll)
                            {
                                btnLoad.IsEnabled = true;
                                btnLoad.Click += new RoutedEventHandler(btnLoad_Click);
                            }
                            else
                            {
                                btnLoad.IsEnabled = false;
                                btnLoad.Click -= new RoutedEventHandler(btnLoad_Click);
                            }
                        }
                    }
                }
                EnableHeaderButtons();
            });

            if (cancellationToken != null)
            {
                cancellationToken.Dispose();
                cancellationToken = null;
            }

            TempSaveProjectAndFanDetails();
        }

        /// <summary>
        /// GridView header- Load Button Handler
        /// </summary>
        private async void HeaderButton_Click(object sender, RoutedEventArgs e)
        {
            // chanage the bool flag to load the All
            bLoadTypeAll = true;

            this.Dispatcher.Invoke(() =>
            {
                DisableHeaderButtons();
                foreach (var item in dataGridFanItems.Items)
                {
                    // ContainerFromItem returns null for rows that are not realized, such as rows
                    // scrolled out of a virtualized grid. Those rows get no entry here.
                    if (dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow dataGridRow)
                    {
                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(dataGridRow);
                        DataGridCell cell = (presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell);

                        Button loadButton = FindTheButtonInCellByName(cell, "btnLoad");
                        Button cancelButton = FindTheButtonInCellByName(cell, "btnCancel");
                        var selectedFan = loadButton?.DataContext as FanData;
                        if (selectedFan != null && selectedFan.ItemStatus > 0)
                        {
                            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                            if (!dicRunningTasks.ContainsKey(selectedFan.FanItemNo)) 
                                dicRunningTasks.Add(selectedFan.FanItemNo, cancellationTokenSource);

                            if (loadButton != null)
                            {
                                loadButton.Click -= new RoutedEventHandler(btnLoad_Click);
                                loadButton.Visibility = Visibility.Collapsed;

                                cancelButton.Visibility = Visibility.Visible;
                                cancelButton.IsEnabled = true;
                            }
                        }
                    }
                }
            });


            // This pause is the window in which individual rows can be cancelled before any
            // request goes to Revit.
            await Task.Delay(1000);

            foreach (FanData item in dataGridFanItems.Items)
            {
                // Rows cancelled during the pause have no entry and are skipped. Rows that had no
                // realized container when the entries were built are also never loaded.
                if (dicRunningTasks.ContainsKey(item.FanItemNo))
                {
                    // One request per fan, sent in the grid's current display order. Each request
                    // waits for Revit before the next one starts.
                    mExternalMethodWpfArg.selectedfans = objFanProject.FanItemList.Where(m => m.FanItemNo == item.FanItemNo).ToList();
                    
                    if (!dicRunningTasks.ContainsKey(item.FanItemNo) ||
                                    dicRunningTasks.ContainsKey(item.FanItemNo) && dicRunningTasks[item.FanItemNo].Token.IsCancellationRequested)
                    {
                        return;
                    }
                    else
                    {
                        dataGridFanItems.SelectedItem = null;

                        mExternalMethodWpfArg.ResetRevitResponse();

                        mExternalMethodWpfArg.RevitRequest.Make(RevitRequestId.Load_FamilySymbol);

                        // The entry is removed before the request is raised, so Cancel on this row
                        // is ignored once its Revit work has started.
                        dicRunningTasks.Remove(item.FanItemNo);
                        await Task.Run(() =>
                        {
                            mExternalMethodWpfArg.Raise(this);
                            mExternalMethodWpfArg.WaitForRevitResponse();
                        });
                        
                        DataGridUpdateWithLoadAll(objFanProject.FanItemList.Where(m => m.FanItemNo == item.FanItemNo).FirstOrDefault());
                    }
                }
            }

            if (cancellationToken != null)
            {
                cancellationToken.Dispose();
                cancellationToken = null;
            }

            // Clears the batch flag and the dictionary, then turns the row and header buttons back
            // on.
            DataGridRefreshWithLoadAll();
            dataGridFanItems.SelectedItem = null;
        }

        /// <summary>
        /// During Load All a finished row keeps its label but stays disabled until the batch
        /// completes.
        /// </summary>
        public void DataGridUpdateWithLoadAll(FanData currentFan)
        {
            this.Dispatcher.Invoke(() =>
            {
                foreach (var item in dataGridFanItems.Items)
                {
                    if (dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow dataGridRow)
                    {
                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(dataGridRow);
                        DataGridCell cell = (presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell);

                        Button btnLoad = FindTheButtonInCellByName(cell, "btnLoad");
                        Button btnCancel = FindTheButtonInCellByName(cell, "btnCancel");
                        var selectedFan = btnLoad?.DataContext as FanData;
                         
                        if (selectedFan != null && btnLoad != null && selectedFan.ItemStatus > 0 
                            && currentFan.FanItemNo == selectedFan.FanItemNo)
                        {
                            btnLoad.Visibility = Visibility.Visible;
                            btnCancel.Visibility = Visibility.Collapsed;

                            btnLoad.IsEnabled = false;
                            btnLoad.Click -= new RoutedEventHandler(btnLoad_Click);
                            btnLoad.Content = selectedFan.ItemLabel;
                        }
                    }
                }
            });
        }

        public void DataGridRefreshWithLoadAll()
        {
            // The flag is cleared before the loop, so every realized row with a status above zero
            // is re-enabled.
            bLoadTypeAll = false;
            TempSaveProjectAndFanDetails();

            if (dicRunningTasks != null && dicRunningTasks.Count > 0)
                dicRunningTasks.Clear();

            this.Dispatcher.Invoke(() =>
            {
                foreach (var item in dataGridFanItems.Items)
                {
                    if (dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow dataGridRow)
                    {
                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(dataGridRow);
                        DataGridCell cell = (presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell);

                        Button btnLoad = FindTheButtonInCellByName(cell, "btnLoad");
                        var selectedFan = btnLoad?.DataContext as FanData;

                        if (selectedFan != null && selectedFan.ItemStatus > 0 && btnLoad != null)
                        {
                            if (!bLoadTypeAll)
                            {
                                btnLoad.IsEnabled = true;
                                btnLoad.Click += new RoutedEventHandler(btnLoad_Click);
                            }
                            else
                            {
                                btnLoad.IsEnabled = false;
                                btnLoad.Click -= new RoutedEventHandler(btnLoad_Click);
                            }
                        }
                    }
                }
                EnableHeaderButtons();
            });
        }

        /// <summary>
        /// Fan Row- Cancel Button Handler
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Button btnCancel = sender as Button;
            if (btnCancel == null)
                return;

            var selectedCellFanData = btnCancel?.DataContext as FanData;
            DataGridRow currentRow = DataGridRow.GetRowContainingElement(btnCancel);
            int rowThisIndex = dataGridFanItems.ItemContainerGenerator.IndexFromContainer(currentRow);

            // Cancel does nothing once the entry is gone, either because the Revit request has
            // been sent or because it was already cancelled.
            if (dicRunningTasks.ContainsKey(selectedCellFanData.FanItemNo))
            {
                dicRunningTasks[selectedCellFanData.FanItemNo].Cancel();
                dicRunningTasks.Remove(selectedCellFanData.FanItemNo);
                TempSaveProjectAndFanDetails();

                // During Load All the header buttons stay disabled; only a single-row cancel turns
                // them back on.
                if (!bLoadTypeAll)
                    EnableHeaderButtons();

                // Only realized rows are updated, as in the other grid passes.
                this.Dispatcher.Invoke(() =>
                {
                    if (currentRow != null)
                    {
                        DataGridCellsPresenter newPresenter = FindVisualChild<DataGridCellsPresenter>(currentRow);
                        DataGridCell newCurrentCell = (newPresenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell);

                        Button btnLoad = FindTheButtonInCellByName(newCurrentCell, "btnLoad");
                        btnLoad.Visibility = Visibility.Visible;
                        btnCancel.Visibility = Visibility.Collapsed;

                        // The label is restored from the project list rather than from the row's
                        // binding. This expects the fan number to still be in FanItemList.
                        btnLoad.Content = objFanProject.FanItemList.Where(i => i.FanItemNo == selectedCellFanData.FanItemNo).FirstOrDefault().ItemLabel;
                    }


                    foreach (var item in dataGridFanItems.Items)
                    {
                        if (dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow dataGridRow)
                        {
                            DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(dataGridRow);
                            DataGridCell cell = (presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell);

                            Button btnLoad = FindTheButtonInCellByName(cell, "btnLoad");
                            var selectedFan = btnLoad?.DataContext as FanData;

                            if (selectedFan != null && selectedFan.ItemStatus > 0 && btnLoad != null)
                            {
                                if (!bLoadTypeAll)
                                {
                                    btnLoad.IsEnabled = true;
                                    btnLoad.Click += new RoutedEventHandler(btnLoad_Click);
                                }
                                else
                                {
                                    btnLoad.IsEnabled = false;
                                    btnLoad.Click -= new RoutedEventHandler(btnLoad_Click);
                                }
                            }
                        }
                    }
                });
            }
        }

        #endregion

        #region Header buttons Events and Methods

        /// <summary>
        /// Fanx file reload event trigger
        /// </summary>
        private async void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            // Saves the current project before the dialog, even when the dialog is cancelled.
            TempSaveProjectAndFanDetails();

            // The out argument always overwrites sFanxFilePath, even when the dialog returns
            // false.
            if (FanOpenFileDialog.OpenFileDialog(out sFanxFilePath))
            {
                DisableHeaderButtons();

                ShowProgressAndHideData();

                await ReadFanxFile();

                await Task.Delay(1000);

                HideProgressAndShowData();
                EnableHeaderButtons();
            }
        }

        /// <summary>
        /// RESET Revit and Fan data event trigger
        /// </summary>
        private async void ReloadButton_Click(object sender, RoutedEventArgs e)
        {
            // Rebinds from the project already in memory without reading the file again.
            DisableHeaderButtons();
            TempSaveProjectAndFanDetails();

            ShowProgressAndHideData();
            await Task.Delay(1000);
            HideProgressAndShowData();
            EnableHeaderButtons();
        }

        /// <summary>
        /// Recounts the placed equipment in Revit and refreshes the grid
        /// </summary>
        private async void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            
            // Counting uses the whole fan list, not only the selected fans.
            mExternalMethodWpfArg.selectedfans = objFanProject.FanItemList;
            if (cancellationTokenSource.IsCancellationRequested)
                return;

            await Task.Delay(1000);

            mExternalMethodWpfArg.ResetRevitResponse();

            mExternalMethodWpfArg.RevitRequest.Make(RevitRequestId.CountEquipments);
            await Task.Run(() =>
            {
                mExternalMethodWpfArg.Raise(this);
                mExternalMethodWpfArg.WaitForRevitResponse();
            });

            DataGridRefreshAfterEquipmentCount();
        }

        /// <summary>
        /// Runs three passes in order: disable the Load buttons, write the counts, then re-enable
        /// the buttons. The re-enable pass ignores bLoadTypeAll.
        /// </summary>
        public void DataGridRefreshAfterEquipmentCount()
        {
            this.Dispatcher.Invoke(() =>
            {
                foreach (var item in dataGridFanItems.Items)
                {
                    if (dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow dataGridRow)
                    {
                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(dataGridRow);
                        DataGridCell cell = (presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell);

                        Button btnLoad = FindTheButtonInCellByName(cell, "btnLoad");
                        var selectedFan = btnLoad?.DataContext as FanData;

                        if (selectedFan != null && selectedFan.ItemStatus > 0 && btnLoad != null)
                        {
                            btnLoad.IsEnabled = false;
                            btnLoad.Click -= new RoutedEventHandler(btnLoad_Click);
                        }
                    }
                }
            });

            this.Dispatcher.Invoke(() =>
            {
                foreach (var item in dataGridFanItems.Items)
                {
                    if (dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow dataGridRow)
                    {
                        TextBlock placedTextBlock = FindTheTextBlockInCellByName(dataGridRow, "txtEqupCount");
                        
                        FanData fanDataItem = item as FanData;
                        // Only items with status 2 get a placed count written.
                        if (fanDataItem != null && fanDataItem.ItemStatus == 2)
                        {
                            var singleFanData = objFanProject.FanItemList.Where(i => i.FanItemNo == fanDataItem.FanItemNo).FirstOrDefault();
                            var placed = singleFanData.Placed;

                            if (placedTextBlock != null)
                            {
                                // Convert.ToInt32 throws FormatException on non-numeric text. A
                                // value of "3" is shown as 3. A value of "-1", null or "" shows 0
                                // and also sets Placed to "0" on every item whose Code equals this
                                // row's DrawingFileNameCode.
                                if (placed != null && placed != "" && Convert.ToInt32(placed) >= 0)
                                {
                                    placedTextBlock.Text = placed;
                                }
                                else
                                {
                                    objFanProject.FanItemList.Where(x => x.Code == fanDataItem.DrawingFileNameCode).ToList().ForEach(x => x.Placed = "0");
                                    placedTextBlock.Text = "0";
                                }
                            }
                        }
                    }
                }
            });

            TempSaveProjectAndFanDetails();

            if (cancellationToken != null)
            {
                cancellationToken.Dispose();
                cancellationToken = null;
            }

            this.Dispatcher.Invoke(() =>
            {
                foreach (var item in dataGridFanItems.Items)
                {
                    if (dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow dataGridRow)
                    {
                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(dataGridRow);
                        DataGridCell cell = (presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell);

                        Button btnLoad = FindTheButtonInCellByName(cell, "btnLoad");
                        var selectedFan = btnLoad?.DataContext as FanData;

                        if (selectedFan != null && selectedFan.ItemStatus > 0 && btnLoad != null)
                        {
                            btnLoad.IsEnabled = true;
                            btnLoad.Click += new RoutedEventHandler(btnLoad_Click);
                        }
                    }
                }
            });
        }

        private void MoreButton_Click(object sender, RoutedEventArgs e)
        {
            btnContextMenu.IsOpen = !btnContextMenu.IsOpen;
        }

        #endregion

        #region ContextMenu Events

        private void MenuFeedback_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var startInfo = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = "https://www.fanvendor.example/revit/feedback/",
                    UseShellExecute = true
                };
                System.Diagnostics.Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                // Errors are shown in a Revit task dialog instead of being thrown into the host.
                Autodesk.Revit.UI.TaskDialog.Show("Error", ex.Message.ToString());
                Console.WriteLine($"Error opening the URL: {ex.Message}");
            }
        }

        private void MenuUpdate_Click(object sender, RoutedEventArgs e)
        {
            var checkForUpdates = new CheckForUpdates(sRevitVersionNumber);
            checkForUpdates.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Opened modeless, so this window stays usable.
            checkForUpdates.Show();
        }

        private void MenuAbout_Click(object sender, RoutedEventArgs e)
        {
            var aboutus = new AboutUs();
            aboutus.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            aboutus.Show();
        }
        #endregion

        #region Find visual childs and controls

        /// <summary>
        /// Find Element with Element Name(Generics)
        /// </summary>
        public T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Depth-first search that returns the first match in pre-order, or null if none is
            // found.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }
                else
                {
                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Find TextBlock Element with Element Name
        /// </summary>
        public TextBlock FindTheTextBlockInCellByName(DataGridRow row, string textBlockName)
        {
            TextBlock txt = null;

            // Searches the whole row and returns the first TextBlock whose Name matches, or null.
            foreach (TextBlock txtButton in FindVisualAllChildren<TextBlock>(row))
            {
                if (txtButton.Name.ToString() == textBlockName)
                {
                    txt = txtButton;
                    break;
                }
            }
            return txt;
        }

        /// <summary>
        /// Find Button Element with Element Name
        /// </summary>
        public Button FindTheButtonInCellByName(DataGridCell cell, string buttonName)
        {
            Button b = null;

            // Returns the first Button whose Name matches, or null when nothing matches or the
            // cell is null.
            foreach (Button objButton in FindVisualAllChildren<Button>(cell))
            {
                if (objButton.Name.ToString() == buttonName)
                {
                    b = objButton;
                    break;
                }
            }
            return b;
        }

        /// <summary>
        /// Find Button Element with Button Content
        /// </summary>
        private Button FindTheButtonInCell(DataGridCell cell, string buttonContent)
        {
            Button b = null;

            foreach (Button objButton in FindVisualAllChildren<Button>(cell))
            {
                if (objButton.Content.ToString() == buttonContent)
                {
                    b = objButton;
                    break;
                }
            }
            return b;
        }

        /// <summary>
        /// Find Button(1st Occurance) Element with Button Content
        /// </summary>
        private Button FindTheLoadButtonInCell(DataGridCell cell)
        {
            Button b = null;

            // Returns the first Button found in depth-first order.
            foreach (Button objButton in FindVisualAllChildren<Button>(cell))
            {
                if (objButton is Button)
                {
                    b = objButton;
                    break;
                }
            }
            return b;
        }

        /// <summary>
        /// Find Grid Element
        /// </summary>
        private Grid FindTheGridInCell(DataGridCell cell)
        {
            Grid b = null;

            foreach (Grid objButton in FindVisualAllChildren<Grid>(cell))
            {
                if (objButton is Grid)
                {
                    b = objButton;
                    break;
                }
            }
            return b;
        }

        /// <summary>
        /// Find all visual child Elements with element type
        /// </summary>
        private IEnumerable<T> FindVisualAllChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            // Lazy pre-order walk. Matches nested inside a match are also yielded, and a null root
            // yields nothing.
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualAllChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
        #endregion

        #region Find visual childs (static methods)

        /// <summary>
        /// Find all visual child Elements with element type(static method)        /// </summary>
        public static IEnumerable<T> FindVisualAllChildrens<T>(DependencyObject parent) where T : DependencyObject
        {
            // Same walk as FindVisualAllChildren, made static so it can be called without an
            // instance.
            if (parent != null)
            {
                int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

                for (int i = 0; i < childrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);

                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }
                    foreach (var childOfChild in FindVisualAllChildrens<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
        #endregion

        private void OpenFileLocationButton_Click(object sender, RoutedEventArgs e)
        {
            var startInfo = new System.Diagnostics.ProcessStartInfo

            {
                Arguments = "\"" + (objFanProject.FolderPath ?? "").Replace("\"", "") + "\"",
                FileName = "explorer.exe"
            };

            System.Diagnostics.Process.Start(startInfo);
        }
    }
}
