#region 引用命名空间
using Autodesk.Revit.DB;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using CALVADOR.Common.Models.RevitUI;
#endregion

namespace CALVADOR.Common.Models.RevitUI
{
    /// <summary>
    /// 插件功能区按钮信息
    /// </summary>
    public class PluginRibbonItemInfo
    {
        /// <summary>
        /// 插件名称，窗口以它为标题
        /// </summary>
        public string Name { get; set; }
    }
}

namespace CALVADOR.Common.Utils
{
    public static class PathUtil
    {
        /// <summary>
        /// 插件程序集旁 StaticResources/插件名/文件名 的完整路径
        /// </summary>
        public static string GetStaticResourcesDirectory(string pluginName, string fileName)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(PathUtil).Assembly.Location), "StaticResources", pluginName, fileName);
        }
    }
}

namespace CALVADOR.Common.Utils.RevitMEP
{
    /// <summary>
    /// 各 Revit 版本 API 差异的统一入口
    /// </summary>
    public static class VersionDiffUtil
    {
        /// <summary>
        /// 在当前视图中放置无引线标注
        /// </summary>
        public static IndependentTag NewTag(Document doc, ElementId elementId, Reference reference, TagMode tagMode, TagOrientation tagOrientation, XYZ point)
        {
            return IndependentTag.Create(doc, doc.ActiveView.Id, reference, false, tagMode, tagOrientation, point);
        }

        public static void SetCategoryHidden(View view, Category category, bool hidden)
        {
            view.SetCategoryHidden(category.Id, hidden);
        }
    }
}

namespace CALVADOR.Common.WPF.Base
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace CALVADOR.Common.WPF.Base.Views
{
    /// <summary>
    /// 插件窗口基类：标题为插件名称
    /// </summary>
    public class PluginCustomWindow : Window
    {
        public PluginCustomWindow(PluginRibbonItemInfo pluginRibbonItemInfo, bool topmost, bool showInTaskbar)
        {
            Title = pluginRibbonItemInfo.Name;
            Topmost = topmost;
            ShowInTaskbar = showInTaskbar;
        }
    }
}

namespace CALVADOR.Common.WPF.Tools
{
    /// <summary>
    /// 执行给定委托的命令，始终可执行
    /// </summary>
    public class EventCommand<T> : ICommand
    {
        private readonly Action<T> action;

        public EventCommand(Action<T> action)
        {
            this.action = action;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => action((T)parameter);
    }
}
