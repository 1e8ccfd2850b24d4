using System;
using System.Collections.ObjectModel;

namespace G95Driver.Cmd
{
    /// <summary>
    /// The steps of one macro. Stored as gzip JSON in MacroDB.MacroData, so MacroLayers keeps its
    /// name.
    /// </summary>
    [Serializable]
    public class MacroDatas
    {
        public ObservableCollection<LayerItem> MacroLayers { get; set; }

        public MacroDatas()
        {
            MacroLayers = new ObservableCollection<LayerItem>();
        }

        public MacroDatas(ObservableCollection<LayerItem> layers)
        {
            MacroLayers = layers;
        }
    }
}
