/*
 * Restricts what can be typed into data grid cells, choosing hex or ASCII rules from the
 * IsHexChecked flag of the ReadWriteViewModel in the DataContext. Key-down handling runs first: it
 * lets navigation keys through, blocks keys that fail the current format and otherwise puts the
 * current cell into edit mode. Text-input handling then checks each typed character and caps a
 * cell at two hex digits or one ASCII character. GetCell and GetVisualChild walk the visual tree
 * to reach the current cell.
 */
using ZaltaRex.ViewModels;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace ZaltaRex.Windows
{
    public partial class ReadWriteWindow : UserControl
    {
        /// <summary>
        /// Unanchored, so it matches whenever the input contains at least one character from 0x00
        /// to 0x7F.
        /// </summary>
        private static readonly Regex AsciiRegex = new Regex(@"[\x00-\x7F]+"); // RegEx für ASCII-Zeichen (0x00 - 0x7F)
        /// <summary>
        /// Anchored to exactly one character: "F" or "7" match, while "" and "3F" do not.
        /// </summary>
        private static readonly Regex HexRegex = new Regex(@"^[0-9A-Fa-f]$");
        private static readonly string HexCharacters = "abcdefABCDEF0123456789";
        /// <summary>
        /// Holds the 128 characters with codes 0 through 127, in order.
        /// </summary>
        private static readonly string AsciiCharacters = new string(Enumerable.Range(0, 128).Select(i => (char)i).ToArray()); // ASCII 0-127

        public ReadWriteWindow()
        {
            InitializeComponent();
        }

        private void MyDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //get selected format to compare
            var viewModel = DataContext as ReadWriteViewModel;
            // True only when a view model exists and IsHexChecked is false (ASCII mode); a missing
            // view model gives false, so hex rules apply.
            var selectedFormat = viewModel?.IsHexChecked == false;

            //Hex
            if (sender is DataGrid dataGrid)
            {
                if (selectedFormat == false)
                {

                    if (dataGrid.CurrentCell.Column == null || dataGrid.CurrentCell.Item == null)
                        return;

                    // Alle access points of datagrid
                    var cell = GetCell(dataGrid, dataGrid.CurrentCell);
                    // GetCell returns null when the row or its cells have no container yet; the
                    // key then passes unfiltered.
                    if (cell == null) return;

                    // Keys are filtered only before editing starts, while the text-input handlers
                    // cover typing inside the cell; Space is always checked, and in hex mode it is
                    // always blocked because KeyToChar maps it to null.
                    if (!cell.IsEditing || e.Key == Key.Space)
                    {

                        // arrow operator must be allowed
                        if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Tab || e.Key == Key.Enter ||
                            e.Key == Key.Escape || e.Key == Key.Cancel || e.Key == Key.Clear || e.Key == Key.Back)
                        {
                            // Returning without setting Handled leaves navigation, Enter, Escape
                            // and Backspace to the grid.
                            return;
                        }

                        // KeyToChar turns Key.D7 into "7" and Key.B into "B", which pass; Key.G
                        // gives null, which is tested as "" and rejected.
                        if (!HexRegex.IsMatch(KeyToChar(e.Key) ?? string.Empty))
                        {
                            e.Handled = true; // Disable default key operation
                        }
                        else
                        {
                            dataGrid.BeginEdit();
                        }

                    }
                }

                //Ascii
                if (selectedFormat == true)
                    {
                
                    if ((dataGrid.CurrentCell.Column == null || dataGrid.CurrentCell.Item == null))
                        return;

                    //Alle access points of datagrid
                    var cell = GetCell(dataGrid, dataGrid.CurrentCell);
                    if (cell == null) return;

                    if (!cell.IsEditing || e.Key == Key.Space)
                    {

                        //arrow operator must be allowed
                        if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Tab || e.Key == Key.Enter ||
                            e.Key == Key.Escape || e.Key == Key.Cancel || e.Key == Key.Clear || e.Key == Key.Back)
                        {
                            return;
                        }

                        // This tests the Key name, not a character: names such as "A", "D5" or
                        // "Space" consist of ASCII characters, so these keys pass and start
                        // editing.
                        if (!AsciiRegex.IsMatch(e.Key.ToString()))
                        {
                            e.Handled = true; //Disable default key operation
                        }
                        else
                        {
                            dataGrid.BeginEdit();
                        }

                    }

                }


            }


        }
        
        //only ascii or only hex
        private void MyDataGrid_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //get selected format to compare
            var viewModel = DataContext as ReadWriteViewModel;
            var selectedFormat = viewModel?.IsHexChecked == false;

            // Only input arriving from a TextBox, meaning a cell in edit mode, is filtered.
            if (e.OriginalSource is TextBox textBox)
            {
                //Hex
                if (selectedFormat == false)
                {
                    //filter all hexadecimal characters
                    if (HexCharacters.IndexOf(e.Text) == -1)
                    {
                        // IndexOf searches for a substring, so text such as "g" stops here, while
                        // "" or "ab" are found and left to the regex.
                        e.Handled = true;
                        return;
                    }
                    
                    // Accepts one hex digit while the cell holds fewer than two characters: with
                    // "3" present, "F" makes "3F" and a third digit is blocked. The whole current
                    // text is counted, selected text included.
                    e.Handled = !HexRegex.IsMatch(e.Text) || textBox.Text.Length >= 2;
                }

                //Ascii
                if (selectedFormat)
                {
                    //filter all ascii characters
                    if (AsciiCharacters.IndexOf(e.Text) == -1)
                    {
                        e.Handled = true;
                        return;
                    }
                    
                    // One ASCII character per cell: once "A" is present, every further character
                    // is blocked until it is deleted.
                    e.Handled = !AsciiRegex.IsMatch(e.Text) || textBox.Text.Length >= 1;
                }
            }
        }

        //Typewriter filter for Hex
        private void DataGridHex_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //get selected format to compare
            var viewModel = DataContext as ReadWriteViewModel;
            // Applies the same rules as MyDataGrid_PreviewTextInput: up to two hex digits or one
            // ASCII character per cell.
            var selectedFormat = viewModel?.IsHexChecked == false;

            if (e.OriginalSource is TextBox textBox)
            {
                //Hex
                if (selectedFormat == false)
                {
                    //filter all hexadecimal characters
                    if (HexCharacters.IndexOf(e.Text) == -1)
                    {
                        e.Handled = true;
                        return;
                    }
                    
                    e.Handled = !HexRegex.IsMatch(e.Text) || textBox.Text.Length >= 2;
                }

                //Ascii
                if (selectedFormat)
                {
                    //filter all ascii characters
                    if (AsciiCharacters.IndexOf(e.Text) == -1)
                    {
                        e.Handled = true;
                        return;
                    }
                    
                    e.Handled = !AsciiRegex.IsMatch(e.Text) || textBox.Text.Length >= 1;
                }
            }
        }
        // Get GUI element
        private DataGridCell GetCell(DataGrid grid, DataGridCellInfo cellInfo)
        {
            if (cellInfo.Column == null) return null;

            // ContainerFromItem returns null for rows that have not been generated, for example
            // virtualized rows out of view.
            DataGridRow row = grid.ItemContainerGenerator.ContainerFromItem(cellInfo.Item) as DataGridRow;
            if (row != null)
            {
                var presenter = GetVisualChild<DataGridCellsPresenter>(row);
                if (presenter != null)
                {
                    // The presenter holds one DataGridCell per column, looked up by the column's
                    // DisplayIndex.
                    return presenter.ItemContainerGenerator.ContainerFromIndex(cellInfo.Column.DisplayIndex) as DataGridCell;
                }
            }
            return null;
        }
        // Get the first GUI element of type T under parent
        private static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Depth-first: each child is tested, then its whole subtree, before the next sibling;
            // null if nothing matches.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(parent, i);
                T result = child as T ?? GetVisualChild<T>(child);
                if (result != null)
                    return result;
            }
            return null;
        }

        // convert keys to chars
        private string KeyToChar(Key key)
        {
            if (key == Key.Space) return null; // Reject space

            // Key.A to Key.F are consecutive enum values, so this range covers just the hex
            // letters, returned as "A" to "F".
            if (key >= Key.A && key <= Key.F) // Hex letters
            {
                return key.ToString();
            }

            if (key >= Key.D0 && key <= Key.D9) //Top row
            {
                // Subtracting the base key gives the digit: Key.D7 - Key.D0 is 7, returned as "7".
                // Shift is not considered.
                return (key - Key.D0).ToString();
            }

            if (key >= Key.NumPad0 && key <= Key.NumPad9) //Numpad
            {
                // Same arithmetic for the numeric keypad: Key.NumPad4 yields "4".
                return (key - Key.NumPad0).ToString();
            }

            return null;
        }
    }
}
