using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace VelraLia
{
    public partial class FanItems : System.Windows.Window
    {
        public FanProject objFanProject;
        public string sFanxFilePath;
        public string sRevitVersionNumber;
        private EventHandlerWithStringArg mExternalMethodStringArg;
        private EventHandlerWithWpfArg mExternalMethodWpfArg;
        private bool bLoadTypeAll = false;
        private ListSortDirection gridSortDirection;
        private string gridSortMemberPath;
        CancellationTokenSource cancellationToken = null;
        public Dictionary<string, CancellationTokenSource> dicRunningTasks = new Dictionary<string, CancellationTokenSource>();
        public int iMechanicalEquipmentCount;

        public FanItems(EventHandlerWithStringArg evExternalMethodStringArg, EventHandlerWithWpfArg eExternalMethodWpfArg)
        {
            InitializeComponent();
            // The grid's width follows the window's width on every resize.
            this.SizeChanged += WindowSizeChanged;
            this.mExternalMethodStringArg = evExternalMethodStringArg;
            this.mExternalMethodWpfArg = eExternalMethodWpfArg;
            // The data stays hidden and the header buttons disabled until Window_Loaded has read
            // the file.
            ShowProgressAndHideData();
            DisableHeaderButtons();
        }

        /// <summary>
        /// This method is used to set the window width dynamically as they change. so the items in window will display in a proper manner
        /// </summary>
        private void WindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.dataGridFanItems.Width = e.NewSize.Width;
        }

        /// <summary>
        /// This window loaded event read the data from the fan file
        /// </summary>
        /// <returns></returns>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With no path set, objFanProject must already be assigned before Show, because
            // HideProgressAndShowData reads its FanItemList without a null check.
            if (sFanxFilePath != null && sFanxFilePath != "")
            {
                await ReadFanxFile();
            }
            

            // The fixed one-second pause keeps the progress bar on screen before the data appears.
            await Task.Delay(1000);
            HideProgressAndShowData();
            EnableHeaderButtons();
            // The XAML opens the window Topmost so it shows over Revit while loading. After that
            // it is released so it can sit behind other windows.
            this.Topmost = false;
        }

        /// <summary>
        /// This overriden method has some processes to be done before the application window is closing
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // State is saved before the ExternalEvents are disposed, so the next window opened in
            // this session can pick it up from RevitExternalApplication.
            TempSaveProjectAndFanDetails();
            // Dispose of the ExternalEvent resources
            mExternalMethodStringArg._revitEvent.Dispose();
            // Both handlers are dropped with their events, and no request can be raised from this
            // window after it closes.
            mExternalMethodStringArg._revitEvent = null;
            mExternalMethodStringArg = null;
            mExternalMethodWpfArg._revitEvent.Dispose();
            mExternalMethodWpfArg._revitEvent = null;
            mExternalMethodWpfArg = null;

            // Call the base class implementation
            base.OnClosing(e);
        }

        /// <summary>
        /// This method has the main process to read the fan data from the fan files. The whole process is async process
        /// </summary>
        /// <returns></returns>
        private async Task ReadFanxFile()
        {
            // The file is parsed on a pool thread so the progress bar keeps animating. The current
            // objFanProject is handed to the reader along with the path.
            objFanProject = await Task.Run(() =>
            {
                return ReadFanData.ReadfanxRevitFanProjectData(sFanxFilePath, objFanProject);
            });
            // A window closed during the read has released its handlers, and asks Revit nothing.
            if (mExternalMethodWpfArg == null) return;
            // The whole list is checked against the family symbols in the open model. Raise is not
            // followed by a wait here.
            mExternalMethodWpfArg.selectedfans = objFanProject.FanItemList;
            mExternalMethodWpfArg.RevitRequest.Make(RevitRequestId.Check_FamilySymbols);
            await Task.Run(() =>
            {
                mExternalMethodWpfArg.Raise(this);
            });
            
            // The new data is stored at once, so reopening the window shows this file even if it
            // is never closed normally.
            TempSaveProjectAndFanDetails();
            
        }
        #region Data Grid related methods

        /// <summary>
        /// This method is used to toggle the progressbar and the data grid view for the displaying of the data in the fan items window
        /// </summary>
        private void ShowProgressAndHideData()
        {
            grdDataGridError.Visibility = Visibility.Collapsed;
            spnlProjectDetails.Visibility = Visibility.Collapsed;
            dataGridFanItems.Visibility = Visibility.Collapsed;
            windowLoadingProgress.Visibility = Visibility.Visible;
        }
        
        /// <summary>
        /// This method is used to toggle the progressbar and the data grid view for the displaying of the data in the fan items window
        /// </summary>
        private void HideProgressAndShowData()
        {
            SetProjectDetails();
            GridviewDataBind();
            windowLoadingProgress.Visibility = Visibility.Collapsed;
            spnlProjectDetails.Visibility = Visibility.Visible;
            // objFanProject must be non-null here. An empty or null item list shows the error
            // panel in place of the grid.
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

        /// <summary>
        /// Save the details in the static RevitExternalApplication.objFanProjectData because after Add-In Window is closed, when opening the window again.
        /// The Add-In will not load from the start. Because default items will stay when Add-In is reloaded, that is why it is saved in the static class.
        /// </summary>
        private void TempSaveProjectAndFanDetails()
        {
            // RevitExternalApplication.objFanProjectData is where a newly opened window gets its
            // project from during this Revit session.
            RevitExternalApplication.objFanProjectData = objFanProject;
        }

        /// <summary>
        /// This method is used to display set the filename, project details in the window
        /// </summary>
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

                // Set the ToolTip text (This will reflect in the tooltip)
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

        /// <summary>
        /// Bind the fan item data to the Fan Data view grid fro displaying
        /// </summary>
        public void GridviewDataBind()
        {
            // A new CollectionViewSource each time drops any sort from the previous view. With no
            // items, ItemsSource is left as it was, and the grid stays hidden.
            if (objFanProject.FanItemList != null && objFanProject.FanItemList.Count > 0)
            {
                CollectionViewSource viewSource = new CollectionViewSource();
                viewSource.Source = objFanProject.FanItemList;
                dataGridFanItems.ItemsSource = viewSource.View;
                dataGridFanItems.Items.Refresh();
                dataGridFanItems.SelectedItem = null;
            }
        }

        /// <summary>
        /// Disable the header button for the time when data is not completely loaded
        /// </summary>
        private void DisableHeaderButtons()
        {
            OpenButton.IsEnabled = false;
            ReloadButton.IsEnabled = false;
            RefreshButton.IsEnabled = false;
        }

        /// <summary>
        /// Enable the header button for the time when data is completely loaded
        /// </summary>
        private void EnableHeaderButtons()
        {
            OpenButton.IsEnabled = true;
            ReloadButton.IsEnabled = true;
            RefreshButton.IsEnabled = true;
        }

        /// <summary>
        /// Sort the Data grid columns based on the header
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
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
            // A null direction gives ListSortDirection.Ascending, which has the value 0, through
            // GetValueOrDefault.
            gridSortDirection = e.Column.SortDirection.GetValueOrDefault();
            gridSortMemberPath = e.Column.SortMemberPath;
        }

        /// <summary>
        /// Event for the mouse hovering the data grid cells
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridFanItems_MouseEnter(object sender, MouseEventArgs e)
        {
            // Cast the sender back to a DataGridRow
            DataGridRow currentRow = sender as DataGridRow;
            if (currentRow != null)
            {
                currentRow.Background = Brushes.LightBlue;
            }
        }

        /// <summary>
        /// Event for the mouse leaving the data grid cells
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridFanItems_MouseLeave(object sender, MouseEventArgs e)
        {
            // Cast the sender back to a DataGridRow
            DataGridRow currentRow = sender as DataGridRow;
            if (currentRow != null)
            {
                // Rest the background when the mouse leaves the row
                currentRow.ClearValue(DataGridRow.BackgroundProperty);
            }
        }

        /// <summary>
        /// Click event for the data grid columns cells for sorting the data grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ColumnHeader_Click(object sender, MouseButtonEventArgs e)
        {
            DataGridColumnHeader clickedHeader = sender as DataGridColumnHeader;
            DataGridColumn clickedColumn = clickedHeader?.Column;

            if (clickedColumn != null)
            {
                // Reset the sort direction for all other columns
                foreach (var column in dataGridFanItems.Columns)
                {
                    if (column != clickedColumn)
                    {
                        column.SortDirection = null;
                    }
                }

                // Toggle the sort direction for the clicked column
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

        /// <summary>
        /// This event is used to load the type to the Revit project when clicking the load button present in the header or each row with same symbol.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            if (bLoadTypeAll) return;
            // A load is refused while Load All runs, while a refresh holds the header buttons
            // disabled, or while any entry is still in dicRunningTasks. Only one fan loads at a
            // time, and the dictionary is always empty when the Add below runs.
            if (!RefreshButton.IsEnabled) return;
            if (dicRunningTasks != null && dicRunningTasks.Count > 0) return;

            // Cast the sender back to the Button
            Button btnLoad = sender as Button;
            if (btnLoad == null) return;
            bLoadTypeAll = false;
            // Reset operation status flags
            FanData selectedCellFanData = btnLoad?.DataContext as FanData;
            DataGridRow currentRow = DataGridRow.GetRowContainingElement(btnLoad);
            int rowThisIndex = dataGridFanItems.ItemContainerGenerator.IndexFromContainer(currentRow);

            if (currentRow != null)
            {
                // Find the current row std button
                DataGridCellsPresenter currentPresenter = FindVisualChild<DataGridCellsPresenter>(currentRow);
                // Cell 0 is the template column that holds both btnLoad and btnCancel.
                DataGridCell? currentCell = currentPresenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                Button? btnCancel = FindTheButtonInCellByName(currentCell, "btnCancel");
                btnLoad.Visibility = Visibility.Collapsed;
                if (btnCancel != null)
                {
                    btnCancel.Visibility = Visibility.Visible;
                    btnCancel.IsEnabled = true;
                }
                // Cancel operation on double-click while the Async loading is on
                if (dicRunningTasks.ContainsKey(selectedCellFanData.FanItemNo))
                {
                    foreach (var pair in dicRunningTasks)
                    {
                        dicRunningTasks[pair.Key].Cancel();
                    }
                    if (dicRunningTasks != null && dicRunningTasks.Count > 0) dicRunningTasks.Clear();
                }
                else
                {
                    CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                    dicRunningTasks.Add(selectedCellFanData.FanItemNo, cancellationTokenSource);

                    try
                    {
                            DisableHeaderButtons();
                            // Every other loadable row gets its load button disabled and its Click
                            // handler removed, so a second load cannot start while this one is
                            // pending. The clicked row is matched by index and left alone.
                            this.Dispatcher.Invoke(() =>
                            {
                                foreach (var item in dataGridFanItems.Items)
                                {
                                    // ContainerFromItem returns null for rows that have not been
                                    // generated, such as rows scrolled out of view, so those rows
                                    // are skipped.
                                    DataGridRow? row = dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                                    if (row != null)
                                    {
                                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(row);
                                        DataGridCell? targetCell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                                        Button? btnLoad = FindTheButtonInCellByName(targetCell, "btnLoad");
                                        FanData selectedCellFanData = btnLoad?.DataContext as FanData;
                                        // Rows with ItemStatus 0 are skipped. The XAML trigger
                                        // keeps their load button disabled, and this code never
                                        // enables it.
                                        if (selectedCellFanData != null && btnLoad != null && selectedCellFanData.ItemStatus > 0)
                                        {
                                            if (btnLoad != null && !(rowThisIndex == row.GetIndex()))
                                            { 
                                                btnLoad.IsEnabled = false;
                                                btnLoad.Click -= btnLoad_Click;
                                            }                                                
                                        }
                                    }
                                }
                            });

                        try
                        {
                            // Every item sharing this FanItemNo is sent to Revit, so a repeated
                            // item number loads more than one fan.
                            mExternalMethodWpfArg.selectedfans = objFanProject.FanItemList.Where(m => m.FanItemNo == selectedCellFanData.FanItemNo).ToList();
                            // The one-second pause is the window in which Cancel can stop the
                            // load. btnCancel_Click removes the entry, so the check below returns
                            // before any request reaches Revit.
                            await Task.Delay(1000);
                            // If the Operation is Cancelled, or the window closed meanwhile, Skip
                            if (mExternalMethodWpfArg == null || !dicRunningTasks.ContainsKey(selectedCellFanData.FanItemNo)
                                || (dicRunningTasks.ContainsKey(selectedCellFanData.FanItemNo) && dicRunningTasks[selectedCellFanData.FanItemNo].Token.IsCancellationRequested)) return;
                            // The previous response is reset before a new request is made and
                            // raised, so the wait below belongs to this request.
                            mExternalMethodWpfArg.ResetRevitResponse();
                            mExternalMethodWpfArg.RevitRequest.Make(RevitRequestId.Load_FamilySymbol);
                            // The dictionary is cleared before the request is raised, so from here
                            // on a Cancel click on this row finds no entry and does nothing; the
                            // load runs to the end and DataGridUpdateWithLoad restores the
                            // buttons.
                            if (dicRunningTasks != null && dicRunningTasks.Count > 0) dicRunningTasks.Clear();
                            // Raise and the wait run on a pool thread so the window's dispatcher
                            // stays free until Revit answers. selectedfans and the request id are
                            // set before the raise so the handler acts on this fan only.
                            await Task.Run(() =>
                            {
                                mExternalMethodWpfArg.Raise(this);
                                mExternalMethodWpfArg.WaitForRevitResponse();

                            });
                            DataGridUpdateWithLoad(objFanProject.FanItemList.Where(m => m.FanItemNo == selectedCellFanData.FanItemNo).FirstOrDefault());
                        }
                        catch (OperationCanceledException)
                        {
                            Console.WriteLine("Loading operation canceled.");
                        }
                    }
                    catch (TaskCanceledException)
                    {
                        // Handle task cancellation (optional)
                        Console.WriteLine("Operation canceled for ID: " + selectedCellFanData.FanItemNo);
                    }
                    
                }
            }
            dataGridFanItems.SelectedItem = null;
        }

        /// <summary>
        /// Updating the grid data with load happens when load all is used
        /// </summary>
        /// <param name="currentFan"></param>
        public void DataGridUpdateWithLoad(FanData currentFan)
        {
            this.Dispatcher.Invoke(() =>
            {
            foreach (var item in dataGridFanItems.Items)
            {
                DataGridRow? row = dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                if (row != null)
                {
                    DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(row);
                    DataGridCell? targetCell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                    Button? btnLoad = FindTheButtonInCellByName(targetCell, "btnLoad");
                    Button? btnCancel = FindTheButtonInCellByName(targetCell, "btnCancel");
                    FanData selectedCellFanData = btnLoad?.DataContext as FanData;
                    if (selectedCellFanData != null && selectedCellFanData.ItemStatus > 0 && btnLoad != null)
                    {
                        // Only the fan just loaded swaps Cancel back to Load. The code after this
                        // block applies to every loadable row and gives back the buttons and
                        // handlers that btnLoad_Click disabled on the other rows.
                        if (selectedCellFanData.FanItemNo == currentFan.FanItemNo)
                        {
                                btnLoad.Visibility = Visibility.Visible;
                                btnLoad.Content = currentFan.ItemLabel;
                                btnCancel.Visibility = Visibility.Collapsed;
                                btnCancel.IsEnabled = false;                               
                            }
                            if (!bLoadTypeAll)
                            {
                                btnLoad.IsEnabled = true;
                                btnLoad.Click += btnLoad_Click;
                            }
                            else
                            {
                                btnLoad.IsEnabled = false;
                                btnLoad.Click -= btnLoad_Click;
                            }
                        }
                }
            }

            EnableHeaderButtons(); // Enable the refresh button again after the loading is completed
            });

            if (cancellationToken != null)
            {
                cancellationToken.Dispose();
                cancellationToken = null;
            }
            TempSaveProjectAndFanDetails();
        }


        /// <summary>
        /// This event is used to perfrom the header button click event for the Load All operation. This sets up the
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void HeaderButton_Click(object sender, RoutedEventArgs e)
        {
            bLoadTypeAll = true;
            // Each loadable fan gets an entry in dicRunningTasks, also one whose row is not
            // generated (out of view, with row virtualization), and each generated row shows
            // Cancel in place of Load. An entry's presence is what marks a fan as still to be
            // loaded; ContainsKey keeps fans with a repeated FanItemNo to a single entry.
            this.Dispatcher.Invoke(() =>
            {
                DisableHeaderButtons();
                foreach (var item in dataGridFanItems.Items)
                {
                    if (item is FanData fan && fan.ItemStatus > 0 && !dicRunningTasks.ContainsKey(fan.FanItemNo)) dicRunningTasks.Add(fan.FanItemNo, new CancellationTokenSource());
                    DataGridRow? row = dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                    if (row != null)
                    {
                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(row);
                        DataGridCell? targetCell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                        Button? btnLoad = FindTheButtonInCellByName(targetCell, "btnLoad");
                        Button? btnCancel = FindTheButtonInCellByName(targetCell, "btnCancel");
                        FanData selectedCellFanData = btnLoad?.DataContext as FanData;
                        if (selectedCellFanData != null && selectedCellFanData.ItemStatus > 0)
                        {
                            // Swap the load button for the cancel button
                            if (btnLoad != null)
                            {
                                btnLoad.Click -= btnLoad_Click;
                                btnLoad.Visibility = Visibility.Collapsed;
                                btnCancel.Visibility = Visibility.Visible;
                                btnCancel.IsEnabled = true;
                            }
                        }
                    }
                }
            });
                        
            // The pause lets the user cancel rows before the first request is raised.
            await Task.Delay(1000);

            foreach (FanData item in dataGridFanItems.Items)
            {
                // Check for Cancellation Besore executing Next Loop Step; a closed window loads no
                // more fans.
                if (mExternalMethodWpfArg != null && dicRunningTasks.ContainsKey(item.FanItemNo))
                {
                    mExternalMethodWpfArg.selectedfans = objFanProject.FanItemList.Where(m => m.FanItemNo == item.FanItemNo).ToList();
                    // If the Operation is Cancelled Skip
                    if (!dicRunningTasks.ContainsKey(item.FanItemNo)
                        || (dicRunningTasks.ContainsKey(item.FanItemNo) && dicRunningTasks[item.FanItemNo].Token.IsCancellationRequested)) return;
                    dataGridFanItems.SelectedItem = null;
                    mExternalMethodWpfArg.ResetRevitResponse();
                    mExternalMethodWpfArg.RevitRequest.Make(RevitRequestId.Load_FamilySymbol);
                    // The entry is removed just before this fan's request is raised. A Cancel
                    // click while it loads finds no entry and cannot stop it, but Cancel on a
                    // later row still removes that row's entry, and the loop skips it.
                    dicRunningTasks.Remove(item.FanItemNo);
                    await Task.Run(() =>
                    {
                        mExternalMethodWpfArg.Raise(this);
                        mExternalMethodWpfArg.WaitForRevitResponse();
                    });
                    DataGridUpdateWithLoadAll(objFanProject.FanItemList.Where(m => m.FanItemNo == item.FanItemNo).FirstOrDefault());
                }               
            }

            if (cancellationToken != null)
            {
                cancellationToken.Dispose();
                cancellationToken = null;                
            }
            DataGridRefreshWithLoadAll(); // Enable the refresh button again after the loading is completed
            dataGridFanItems.SelectedItem = null;
        }

        /// <summary>
        /// Update the data grid when Load All is used
        /// </summary>
        /// <param name="currentFan"></param>
        public void DataGridUpdateWithLoadAll(FanData currentFan)
        {
            this.Dispatcher.Invoke(() =>
            {
                foreach (var item in dataGridFanItems.Items)
                {
                    DataGridRow? row = dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                    if (row != null)
                    {
                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(row);
                        DataGridCell? targetCell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                        Button? btnLoad = FindTheButtonInCellByName(targetCell, "btnLoad");
                        Button? btnCancel = FindTheButtonInCellByName(targetCell, "btnCancel");
                        FanData selectedCellFanData = btnLoad?.DataContext as FanData;
                        if (selectedCellFanData != null && btnLoad != null && selectedCellFanData.ItemStatus > 0)
                        { 
                            // The fan just loaded gets its label back but stays disabled. Load
                            // buttons are only enabled again by DataGridRefreshWithLoadAll after
                            // the whole loop.
                            if (currentFan.FanItemNo == selectedCellFanData.FanItemNo) // Update the buttons After Item is Loaded
                            {
                                btnLoad.Visibility = Visibility.Visible;
                                btnCancel.Visibility = Visibility.Collapsed;
                                btnLoad.IsEnabled = false;
                                btnLoad.Click -= btnLoad_Click;
                                btnLoad.Content = selectedCellFanData.ItemLabel;
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Refresh the data grid with Load All
        /// </summary>
        public void DataGridRefreshWithLoadAll()
        {
            // The flag is cleared before the loop, so every loadable row gets its button enabled
            // and its Click handler attached again once Load All ends.
            bLoadTypeAll = false;
            TempSaveProjectAndFanDetails();
            if (dicRunningTasks != null && dicRunningTasks.Count > 0) dicRunningTasks.Clear();
            this.Dispatcher.Invoke(() =>
            {
                foreach (var item in dataGridFanItems.Items)
                {
                    DataGridRow? row = dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                    if (row != null)
                    {
                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(row);
                        DataGridCell? targetCell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                        Button? btnLoad = FindTheButtonInCellByName(targetCell, "btnLoad");
                        FanData selectedCellFanData = btnLoad?.DataContext as FanData;
                        if (selectedCellFanData != null && selectedCellFanData.ItemStatus > 0 && btnLoad != null)
                        {
                            if (!bLoadTypeAll)
                            {
                                btnLoad.IsEnabled = true;
                                btnLoad.Click += btnLoad_Click;
                            }
                            else
                            {
                                btnLoad.IsEnabled = false;
                                btnLoad.Click -= btnLoad_Click;
                            }
                        }
                    }
                }

                EnableHeaderButtons(); // Enable the refresh button again after the loading is completed
            });
        }

        /// <summary>
        /// Cancel the loading type for the current row
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Button btnCancel = sender as Button;
            if (btnCancel == null) return;
            FanData selectedCellFanData = btnCancel?.DataContext as FanData;
            DataGridRow currentRow = DataGridRow.GetRowContainingElement(btnCancel);
            int rowCancelIndex = dataGridFanItems.ItemContainerGenerator.IndexFromContainer(currentRow);
            // Removing the entry is what both load loops check, so the fan is skipped as long as
            // its request has not been raised yet.
            if (dicRunningTasks.ContainsKey(selectedCellFanData.FanItemNo))
            {
                dicRunningTasks[selectedCellFanData.FanItemNo].Cancel();
                dicRunningTasks.Remove(selectedCellFanData.FanItemNo);
                TempSaveProjectAndFanDetails();
                // During Load All the header buttons stay disabled until
                // DataGridRefreshWithLoadAll runs.
                if (!bLoadTypeAll) EnableHeaderButtons(); // Enable the refresh button again after the loading is completed

                    // Reset buttton visibility on the current row
                this.Dispatcher.Invoke(() =>
                {
                    if (currentRow != null)
                    {
                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(currentRow);
                        DataGridCell? targetCell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                        Button? btnLoad = FindTheButtonInCellByName(targetCell, "btnLoad");
                        btnLoad.Visibility = Visibility.Visible;
                        btnCancel.Visibility = Visibility.Collapsed;
                        btnLoad.Content = objFanProject.FanItemList.FirstOrDefault(i => i.FanItemNo == selectedCellFanData.FanItemNo).ItemLabel;
                    }

                    // Load buttons are enabled only outside Load All. Inside Load All they stay
                    // disabled with no Click handler, so no single load can start in the middle of
                    // the batch.
                    foreach (var item in dataGridFanItems.Items) // If another operation is curently in progress reset all the load buttons
                    {
                        DataGridRow? row = dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                        if (row != null)
                        {
                            DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(row);
                            DataGridCell? targetCell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                            Button? btnLoad = FindTheButtonInCellByName(targetCell, "btnLoad");
                            FanData selectedCellFanData = btnLoad?.DataContext as FanData;
                            if (selectedCellFanData != null && selectedCellFanData.ItemStatus > 0)
                            {
                                if (btnLoad != null)
                                {
                                    if (!bLoadTypeAll)
                                    {
                                        btnLoad.IsEnabled = true;
                                        btnLoad.Click += btnLoad_Click;
                                    }
                                    else
                                    {
                                        btnLoad.IsEnabled = false;
                                        btnLoad.Click -= btnLoad_Click;
                                    }
                                }
                            }
                        }
                    }

                });
            }
        }

        #endregion

        #region Common header buttons

        /// <summary>
        /// Common header button click event for open button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            TempSaveProjectAndFanDetails();
            // The project is saved before the dialog, so it is kept even when no new file is
            // chosen.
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
        /// Common header button click event for reload button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ReloadButton_Click(object sender, RoutedEventArgs e)
        {
            // Reload does not read the file again. It rebuilds the details and the grid from
            // objFanProject as held in memory.
            DisableHeaderButtons();
            TempSaveProjectAndFanDetails();
            ShowProgressAndHideData();
            await Task.Delay(1000);
            HideProgressAndShowData();
            EnableHeaderButtons();
        }

        /// <summary>
        /// Common header button click event for refresh button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            // The whole fan list is sent with CountEquipments. The grid is updated only after
            // WaitForRevitResponse returns; the header buttons stay disabled until then, so no
            // second refresh overwrites this request.
            DisableHeaderButtons();
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            mExternalMethodWpfArg.selectedfans = objFanProject.FanItemList;
            if (cancellationTokenSource.IsCancellationRequested) return;
            await Task.Delay(1000);
            // A window closed during the pause has released its handlers.
            if (mExternalMethodWpfArg == null) return;
            mExternalMethodWpfArg.ResetRevitResponse();
            mExternalMethodWpfArg.RevitRequest.Make(RevitRequestId.CountEquipments);
            await Task.Run(() =>
            {
                mExternalMethodWpfArg.Raise(this);
                mExternalMethodWpfArg.WaitForRevitResponse();

            });    
            DataGridRefreshAfterEquipmentCount(); // Fan items are counted everytime Refresh is called from the start (from Task.delay(1000)) even if not currently running
            EnableHeaderButtons();
        }

        /// <summary>
        /// This method to refresh the data grid and the items based on whether equipment is placed in Revit
        /// </summary>
        public void DataGridRefreshAfterEquipmentCount()
        {
            // This is the first of three passes. It disables every load button while the counts
            // are written, the second pass writes the counts, and the third enables the buttons
            // again.
            this.Dispatcher.Invoke(() =>
            {
                foreach (var item in dataGridFanItems.Items)
                {
                    DataGridRow? row = dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                    if (row != null)
                    {
                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(row);
                        DataGridCell? targetCell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                        Button? btnLoad = FindTheButtonInCellByName(targetCell, "btnLoad");
                        FanData selectedCellFanData = btnLoad?.DataContext as FanData;
                        if (selectedCellFanData != null && selectedCellFanData.ItemStatus > 0 && btnLoad != null)
                        {
                            btnLoad.IsEnabled = false;
                            btnLoad.Click -= btnLoad_Click;
                        }
                    }
                }
            });

            this.Dispatcher.Invoke(() =>
            { 
                foreach (var item in dataGridFanItems.Items)
                {
                    DataGridRow? row = dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                    if (row != null)
                    {
                        TextBlock? txtEquCount = FindTheTextBlockInCellByName(row, "txtEqupCount");
                        FanData selectedCellFanData = item as FanData;
                        // Only rows with ItemStatus 2 get a count.
                        if (selectedCellFanData != null && selectedCellFanData.ItemStatus == 2)
                        {                            
                            // With a repeated FanItemNo, the first item's Placed value is shown
                            // for each of those rows.
                            string placedValue = objFanProject.FanItemList.FirstOrDefault(i => i.FanItemNo == selectedCellFanData.FanItemNo).Placed;
                            if (txtEquCount != null)
                            {
                                // Placed must be empty or integer text, because Convert.ToInt32
                                // throws on anything else. For example, "3" shows 3, while "-1",
                                // "" or null all become "0".
                                if (placedValue != null && placedValue != "" && !(Convert.ToInt32(placedValue) < 0)) txtEquCount.Text = placedValue;
                                else
                                {
                                    // Every item whose Code equals this row's DrawingFileNameCode
                                    // is reset to "0", so the fix is not limited to this one row.
                                    objFanProject.FanItemList
                                    .Where(x => x.Code == selectedCellFanData.DrawingFileNameCode).ToList()
                                    .ForEach(x => { x.Placed = "0"; });                                   
                                    txtEquCount.Text = "0";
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
                    DataGridRow? row = dataGridFanItems.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                    if (row != null)
                    {
                        DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(row);
                        DataGridCell? targetCell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                        Button? btnLoad = FindTheButtonInCellByName(targetCell, "btnLoad");
                        FanData selectedCellFanData = btnLoad?.DataContext as FanData;
                        if (selectedCellFanData != null && selectedCellFanData.ItemStatus > 0 && btnLoad != null)
                        {
                            btnLoad.IsEnabled = true;
                            btnLoad.Click += btnLoad_Click;
                        }
                    }
                }
            });
        }

        #endregion

        #region More options header button click event

        /// <summary>
        /// Common header button click event for the more options button. This displays the more options dropdown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MoreButton_Click(object sender, RoutedEventArgs e)
        {
            // A ContextMenu opens on right-click by default; this also opens and closes it with a
            // left click.
            btnContextMenu.IsOpen = !btnContextMenu.IsOpen;
        }

        /// <summary>
        /// Click event to open and redirect to the Feedback form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuFeedback_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Open a new web page in the default browser
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = "https://www.fansupplier.example/revit/feedback/",
                    UseShellExecute = true
                };
                Process.Start(psi);
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Error", ex.Message);
                Console.WriteLine("Error opening the URL: " + ex.Message);
            }
        }

        /// <summary>
        /// Click event to open and redirect to the latest version of the fan revit Add-In
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuUpdate_Click(object sender, RoutedEventArgs e)
        {
            CheckForUpdates win = new CheckForUpdates(sRevitVersionNumber);
            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            win.Show();
        }

        /// <summary>
        /// Click event to open and redirect to the About us and fan details window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuAbout_Click(object sender, RoutedEventArgs e)
        {
            AboutUs win = new AboutUs();
            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            win.Show();
        }

        #endregion

        /// <summary>
        /// Method to find the first visual child of the type T in a WPF element tree
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // This is a depth-first search that returns the first match or null. obj must not be
            // null, because VisualTreeHelper throws on it.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }

                // If the child doesn't match, recursively search its children
                T foundChild = FindVisualChild<T>(child);
                if (foundChild != null)
                {
                    return foundChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the TextBlock in the DataGridRow Cell with the given TextBlock Name
        /// </summary>
        /// <param name="row"></param>
        /// <param name="textBlockName"></param>
        /// <returns></returns>
        public TextBlock FindTheTextBlockInCellByName(DataGridRow row, string textBlockName)
        {
            TextBlock? currentEquipmentTextBlock = null;
            // The whole row is searched. The name must match the XAML spelling "txtEqupCount".
            var allTextBlocks = FindVisualAllChildren<TextBlock>(row);
            foreach (var textBlock in allTextBlocks)
            {
                if (textBlock.Name == textBlockName)
                {
                    currentEquipmentTextBlock = textBlock;
                    break;
                }
            }

            return currentEquipmentTextBlock;
        }

        /// <summary>
        /// Returns the Button in a DataGridCell with the given Button Name
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="buttonName"></param>
        /// <returns></returns>
        public Button? FindTheButtonInCellByName(DataGridCell cell, string buttonName)
        {
            Button? nameButton = null;
            // A null cell gives no children, so the result is null. Names match the x:Name values
            // in the cell template.
            var allButtons = FindVisualAllChildren<Button>(cell);
            foreach (var button in allButtons)
            {
                if (button.Name == buttonName)
                {
                    nameButton = button;
                    break;
                }
            }

            return nameButton; // Return null if the button is not found
        }

        /// <summary>
        /// Returns the Button in the DataGridCell with the given Button Content
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="buttonContent"></param>
        /// <returns></returns>
        private Button? FindTheButtonInCell(DataGridCell cell, string buttonContent)
        {
            Button? nameButton = null;
            var allButtons = FindVisualAllChildren<Button>(cell);
            foreach (var button in allButtons)
            {
                // Content must be non-null on every button visited, or ToString throws.
                if (button.Content.ToString() == buttonContent)
                {
                    nameButton = button;
                    break;
                }
            }

            return nameButton; // Return null if the button is not found
        }

        /// <summary>
        /// Returns the first Button in the DataGridCell
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        private Button? FindTheLoadButtonInCell(DataGridCell cell)
        {
            Button? nameButton = null;
            var allButtons = FindVisualAllChildren<Button>(cell);
            foreach (var button in allButtons)
            {
                if (button != null)
                {
                    nameButton = button;
                    break;
                }
            }

            return nameButton; // Return null if the button is not found
        }

        /// <summary>
        /// Returns the first Grid in the DataGridCell
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        private Grid? FindTheGridInCell(DataGridCell cell)
        {
            Grid? nameGrid = null;
            var allGrid = FindVisualAllChildren<Grid>(cell);
            foreach (var grid in allGrid)
            {
                if (grid != null)
                {
                    nameGrid = grid;
                    break;
                }
            }

            return nameGrid; // Return null if the grid is not found
        }

        /// <summary>
        /// Returns all the references of the type T visual child of the dependency object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="depObj"></param>
        /// <returns></returns>
        private IEnumerable<T> FindVisualAllChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            // Results come lazily in depth-first pre-order, so a caller's break stops the walk
            // early. A null root yields nothing.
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

        /// <summary>
        /// Returns all the references of the type T visual child of the dependency object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static IEnumerable<T> FindVisualAllChildrens<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent != null)
            {
                int childCount = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < childCount; i++)
                {
                    // Get the child
                    DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    // Recursively search for children of children
                    foreach (T childOfChild in FindVisualAllChildrens<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Open the windows file location of the fan project : should be in the layer/level it exists
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenFileLocationButton_Click(object sender, RoutedEventArgs e)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = "explorer.exe",
                Arguments = "\"" + (objFanProject.FolderPath ?? "").Replace("\"", "") + "\""
            };

            Process.Start(startInfo);
        }
    }
}
