/*
 * Holds one data block as an observable row for binding: a block number, eight byte values kept as
 * strings, and a checked flag. Any change to one of the eight byte properties goes through
 * OnPropertyChanged, which marks the row as checked and records the changed position in
 * IdxModifiedByte. Clone uses the copy constructor, and that constructor relies on those same
 * change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Diagnostics.CodeAnalysis;


namespace ZaltaRex.Classes
{
    public partial class DataItem : ObservableObject
    {
        [ObservableProperty]
        private string _byte1;
        [ObservableProperty]
        private string _byte2;
        [ObservableProperty]
        private string _byte3;
        [ObservableProperty]
        private string _byte4;
        [ObservableProperty]
        private string _byte5;
        [ObservableProperty]
        private string _byte6;
        [ObservableProperty]
        private string _byte7;
        [ObservableProperty]
        private string _byte8;
        [ObservableProperty]
        private string _blockNumber;
        [ObservableProperty]
        private bool _isChecked;
        [ObservableProperty]
        private List<int> idxModifiedByte = new();

        public DataItem()
        {
            
        }

        public DataItem(DataItem other)
        {
            this.BlockNumber = other.BlockNumber;
            this.Byte1 = other.Byte1;
            this.Byte2 = other.Byte2;
            this.Byte3 = other.Byte3;
            this.Byte4 = other.Byte4;
            this.Byte5 = other.Byte5;
            this.Byte6 = other.Byte6;
            this.Byte7 = other.Byte7;
            this.Byte8 = other.Byte8;
            // Must stay last, because each byte assignment above that changes a value from null
            // sets IsChecked through OnPropertyChanged. Those assignments also add their positions
            // to the new list.
            this.IsChecked = false;
        }

        public DataItem Clone()
        {
            return new DataItem(this);
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Listeners get the event first. Setting IsChecked below re-enters this method with
            // "IsChecked", which matches no branch, so there is no recursion.
            base.OnPropertyChanged(e);

            if (e.PropertyName == "Byte1")
            {
                this.IsChecked = true;
                this.IdxModifiedByte.Add(1);
            } 
            if (e.PropertyName == "Byte2")
            {
                this.IsChecked = true;
                this.IdxModifiedByte.Add(2);
            }
            if (e.PropertyName == "Byte3")
            {
                this.IsChecked = true;
                this.IdxModifiedByte.Add(3);
            }
            if (e.PropertyName == "Byte4")
            {
                this.IsChecked = true;
                this.IdxModifiedByte.Add(4);
            }
            if (e.PropertyName == "Byte5")
            {
                this.IsChecked = true;
                this.IdxModifiedByte.Add(5);
            }
            if (e.PropertyName == "Byte6")
            {
                this.IsChecked = true;
                this.IdxModifiedByte.Add(6);
            }
            if (e.PropertyName == "Byte7")
            {
                this.IsChecked = true;
                this.IdxModifiedByte.Add(7);
            }
            if (e.PropertyName == "Byte8")
            {
                this.IsChecked = true;
                this.IdxModifiedByte.Add(8);
            }
        }
    }
}
