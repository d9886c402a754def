/*
 * Holds the dialog's two options, both defaulting to true, and the pick command that hides the
 * bound window so ExternalCommand resumes after ShowDialog with these values.
 */
#region 引用命名空间
using Autodesk.Revit.DB;
using CreateBeamTag.View;
using System;
using System.Windows;
using System.Windows.Input;
using CALVADOR.Common.Utils;
using CALVADOR.Common.Utils.RevitMEP;
using CALVADOR.Common.WPF.Base;
using CALVADOR.Common.WPF.Tools;
using Window = System.Windows.Window;
#endregion

namespace CreateBeamTag.ViewModel
{
    /// <summary>
    /// WPF参数映射的ViewModel
    /// </summary>
    public class CreateBeamTagViewModel : ViewModelBase
    {
        /// <summary>
        /// 是否梁顶标记
        /// </summary>
        private bool isTop = true;
        /// <summary>
        /// 是否仅显示结构框架
        /// </summary>
        private bool isVisible = true;
        /// <summary>
        /// 是否梁顶标记
        /// </summary>
        public bool IsTop { get { return isTop; } set { isTop = value; RaisePropertyChanged("IsTop"); } }
        /// <summary>
        /// 是否仅显示结构框架
        /// </summary>
        public bool IsVisible { get { return isVisible; } set { isVisible = value; RaisePropertyChanged("IsVisible"); } }
        /// <summary>
        /// 选取按钮事件
        /// </summary>
        private ICommand pickCommand;
        /// <summary>
        /// ExternalCommand assigns this right after construction; PickBeam does nothing while it is
        /// null.
        /// </summary>
        public CreateBeamTagWPF Window;

        /// <summary>
        /// 选取按钮事件
        /// </summary>
        public ICommand PickCommand
        {
            get
            {
                // The command is created on first access, and the same instance is returned
                // afterwards.
                if (pickCommand == null)
                {
                    pickCommand = new EventCommand<Object>(PickBeam);
                }
                return pickCommand;
            }
        }

        /// <summary>
        /// Hides rather than closes the window, which ends the modal ShowDialog call while IsClosed
        /// stays false. The command then goes on to tag beams with IsTop and IsVisible as set.
        /// </summary>
        private void PickBeam(Object obj)
        {
            if (Window!=null)
            {
                Window.Hide();
            }
        }
    }
}
