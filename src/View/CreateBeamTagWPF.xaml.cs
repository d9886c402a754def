/*
 * Defines the plugin dialog window, which records in IsClosed that the user closed it so
 * ExternalCommand can tell a close from a hide.
 */
#region 引用命名空间
using Autodesk.Revit.UI;
using System.Windows;
using CALVADOR.Common.Models;
using CALVADOR.Common.Models.RevitUI;
using CALVADOR.Common.WPF.Base.Views;
using CALVADOR.Revit.Plugin.Common;
using CALVADOR.Revit.Plugin.Common.Utils;
#endregion
namespace CreateBeamTag.View
{
    /// <summary>
    /// CreateBeamTagWPF.xaml 的交互逻辑
    /// </summary>
    public partial class CreateBeamTagWPF : PluginCustomWindow
    {
        /// <summary>
        /// 打开/关闭标识
        /// </summary>
        public bool IsClosed { get; set; } = false;
        public CreateBeamTagWPF(PluginRibbonItemInfo pluginRibbonItemInfo) : base(pluginRibbonItemInfo, true, false)
        {
            InitializeComponent();
            // Closed fires on a real close, not on Hide; after setting the flag, the handler calls
            // SimulationEsc on a new AuroraTool.
            this.Closed += (s, e) => {
                IsClosed = true;
                AuroraTool MyTool = new AuroraTool();
                MyTool.SimulationEsc();
            };
        }
    }
}
