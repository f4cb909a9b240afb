// Stand-in for Telerik UI for WPF's RadGridView, GridViewRow and their event arguments, written from the program's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ClosedXML.Excel;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Telerik's GridViewNewRowPosition also has a Top value. This stub has only None and Bottom,
    /// and any value but None shows the add line below the rows.
    /// </summary>
    public enum GridViewNewRowPosition
    {
        None,
        Bottom
    }

    /// <summary>
    /// This stub's class is empty. Telerik's SelectionChangeEventArgs carries the added and removed
    /// items, so here only the grid's SelectedItems tells what is selected.
    /// </summary>
    public class SelectionChangeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// This stub's class is empty. Telerik's GridViewDeletingEventArgs carries the items being
    /// deleted.
    /// </summary>
    public class GridViewDeletingEventArgs : EventArgs
    {
    }

    public class GridViewDocumentExportOptions
    {
        public bool ShowColumnHeaders { get; set; }

        // The stand-in has no footers or groups; these are accepted and change nothing.
        public bool ShowColumnFooters { get; set; }

        public bool ShowGroupFooters { get; set; }
    }

    // A DataGrid with a "Click here to add new item" line below it when NewRowPosition is set.
    public class RadGridView : Border
    {
        private readonly RowsGrid grid;
        private readonly Button newRow;
        private GridViewNewRowPosition newRowPosition;

        public RadGridView()
        {
            grid = new RowsGrid(this);
            newRow = new Button { Content = "Click here to add new item", HorizontalContentAlignment = HorizontalAlignment.Left, Visibility = Visibility.Collapsed };
            newRow.Click += delegate { AddNewItem(); };
            DockPanel.SetDock(newRow, Dock.Bottom);
            DockPanel panel = new DockPanel();
            panel.Children.Add(newRow);
            panel.Children.Add(grid);
            Child = panel;
        }

        // Raised for the grid's own row selection only, not for combos inside its cells.
        public event EventHandler<SelectionChangeEventArgs> SelectionChanged;

        // The handler supplies e.NewObject, which the grid adds to its source.
        public event EventHandler<GridViewAddingNewEventArgs> AddingNewDataItem;

        // Raised by the Delete key; the handler removes the items from the source itself.
        public event EventHandler<GridViewDeletingEventArgs> Deleting;

        public IEnumerable ItemsSource
        {
            get { return grid.ItemsSource; }
            set { grid.ItemsSource = value; }
        }

        public ItemCollection Items
        {
            get { return grid.Items; }
        }

        public ObservableCollection<DataGridColumn> Columns
        {
            get { return grid.Columns; }
        }

        public IList SelectedItems
        {
            get { return grid.SelectedItems; }
        }

        public DataGridSelectionMode SelectionMode
        {
            get { return grid.SelectionMode; }
            set { grid.SelectionMode = value; }
        }

        public bool AutoGenerateColumns
        {
            get { return grid.AutoGenerateColumns; }
            set { grid.AutoGenerateColumns = value; }
        }

        public bool CanUserSortColumns
        {
            get { return grid.CanUserSortColumns; }
            set { grid.CanUserSortColumns = value; }
        }

        // The stand-in has no group panel; this is accepted and changes nothing.
        public bool ShowGroupPanel { get; set; }

        public Visibility RowIndicatorVisibility
        {
            get { return grid.HeadersVisibility == DataGridHeadersVisibility.Column ? Visibility.Collapsed : Visibility.Visible; }
            set { grid.HeadersVisibility = value == Visibility.Visible ? DataGridHeadersVisibility.All : DataGridHeadersVisibility.Column; }
        }

        public GridViewNewRowPosition NewRowPosition
        {
            get { return newRowPosition; }
            set
            {
                newRowPosition = value;
                newRow.Visibility = value == GridViewNewRowPosition.None ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        // Shows the source as it is now, also when it is a list that reports no changes.
        public void Rebind()
        {
            grid.CommitEdit(DataGridEditingUnit.Row, true);
            grid.Items.Refresh();
        }

        public void ScrollIntoViewAsync(object item, DataGridColumn column)
        {
            ScrollIntoViewAsync(item, column, null);
        }

        // Scrolls to the item, then hands its row to the callback once the row is shown.
        public void ScrollIntoViewAsync(object item, DataGridColumn column, Action<FrameworkElement> callback)
        {
            grid.ScrollIntoView(item, column);
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(delegate
            {
                FrameworkElement row = grid.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
                if (row != null && callback != null)
                {
                    callback(row);
                }
            }));
        }

        // Writes the visible bound columns, their headers and each row's values as one sheet.
        public void ExportToXlsx(Stream stream, GridViewDocumentExportOptions options)
        {
            List<GridViewDataColumn> columns = ExportColumns();
            using (XLWorkbook book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.Worksheets.Add("Sheet1");
                int row = 1;
                if (options.ShowColumnHeaders)
                {
                    for (int c = 0; c < columns.Count; c++)
                    {
                        sheet.Cell(row, c + 1).Value = HeaderText(columns[c]);
                    }
                    row++;
                }
                foreach (object item in Items)
                {
                    for (int c = 0; c < columns.Count; c++)
                    {
                        object value = CellValue(item, columns[c]);
                        IXLCell cell = sheet.Cell(row, c + 1);
                        if (value is double || value is int || value is decimal || value is float || value is long)
                        {
                            cell.Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            cell.Value = value == null ? string.Empty : value.ToString();
                        }
                    }
                    row++;
                }
                book.SaveAs(stream);
            }
        }

        internal List<GridViewDataColumn> ExportColumns()
        {
            return Columns.OfType<GridViewDataColumn>()
                .Where(c => c.IsVisible && c.DataMemberBinding != null)
                .OrderBy(c => c.DisplayIndex)
                .ToList();
        }

        internal static string HeaderText(DataGridColumn column)
        {
            return column.Header == null ? string.Empty : column.Header.ToString();
        }

        // The value the column's binding path reads from the item, formatted by DataFormatString if set.
        internal static object CellValue(object item, GridViewDataColumn column)
        {
            object value = item;
            string path = column.DataMemberBinding.Path == null ? string.Empty : column.DataMemberBinding.Path.Path;
            foreach (string name in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                PropertyInfo property = value == null ? null : value.GetType().GetProperty(name);
                value = property == null ? null : property.GetValue(value);
            }
            if (!string.IsNullOrEmpty(column.DataFormatString) && value != null)
            {
                return string.Format(CultureInfo.CurrentCulture, column.DataFormatString, value);
            }
            return value;
        }

        private void AddNewItem()
        {
            GridViewAddingNewEventArgs e = new GridViewAddingNewEventArgs();
            if (AddingNewDataItem != null)
            {
                AddingNewDataItem(this, e);
            }
            IList source = ItemsSource as IList;
            // When the handler leaves NewObject null, this stub adds nothing. Telerik instead
            // tries to create the new item itself with the item type's default constructor.
            if (e.NewObject != null && source != null)
            {
                source.Add(e.NewObject);
                Rebind();
                grid.SelectedItem = e.NewObject;
                grid.ScrollIntoView(e.NewObject);
            }
        }

        private sealed class RowsGrid : DataGrid
        {
            private readonly RadGridView owner;

            public RowsGrid(RadGridView owner)
            {
                this.owner = owner;
                CanUserAddRows = false;
                CanUserDeleteRows = false;
            }

            protected override DependencyObject GetContainerForItemOverride()
            {
                return new GridViewRow();
            }

            protected override void OnSelectionChanged(SelectionChangedEventArgs e)
            {
                base.OnSelectionChanged(e);
                if (owner.SelectionChanged != null)
                {
                    owner.SelectionChanged(owner, new SelectionChangeEventArgs());
                }
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                DataGridCell cell = e.OriginalSource as DataGridCell;
                if (e.Key == Key.Delete && cell != null && !cell.IsEditing && SelectedItems.Count > 0 && owner.Deleting != null)
                {
                    owner.Deleting(owner, new GridViewDeletingEventArgs());
                    owner.Rebind();
                    e.Handled = true;
                    return;
                }
                base.OnKeyDown(e);
            }
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewAddingNewEventArgs : EventArgs
    {
        public object NewObject { get; set; }
    }

    // The grid's row; setting IsSelected selects it.
    public class GridViewRow : DataGridRow
    {
    }
}
