/*
 * A view model for the barcode scan screen whose one command navigates back. Appearing and
 * disappearing pass through to the base class. Appearing always asks the base to subscribe to
 * messages, but the dynamic case registers no handler.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Newtonsoft.Json;

using FenroTro.AppContents.Validations;
using FenroTro.AppLogic.Systems;
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;
using FenroTro.AppContents.Common;

namespace FenroTro.AppContents.ViewModel {
  public class BarcodeScanViewModel :Base.BaseViewModel {

    #region Init

    public BarcodeScanViewModel():base() {
      Init();
    }

    private void Init() {
    }

    public override Task InitializeAsync(object navigation_data) {
      return base.InitializeAsync(navigation_data);
    }

    /// <summary>
    /// The caller's is_set_subscribe_mc is ignored and true is always passed to the base.
    /// task.Result waits for the base task to finish before returning it.
    /// </summary>
    public override Task<bool> OnViewAppearingAsync(VisualElement view, bool is_set_subscribe_mc = true) {
      Task<bool> task = base.OnViewAppearingAsync(view, true);
      bool is_appear = task.Result;
      if(is_appear) {
      }
      return task;
    }

    public override Task<bool> OnViewDisappearingAsync(VisualElement view) {
      Task<bool> task = base.OnViewDisappearingAsync(view);
      bool is_disappear = task.Result;
      if(is_disappear) {
      }
      return task;
    }

    protected override void SubscribeMC(MCSubscribeType type) {
      switch(type) {
      case MCSubscribeType.DYNAMIC: {
          break;
        }
      default:
        break;
      }
    }
    #endregion Init

    #region View Binding Object
    #endregion View Binding Object

    #region ビュからのイベント通知

    public ICommand BTCommandCancelBarcodeScan {
      get => new AsyncCommand(ProcessBTCmdCancelBarcodeScan);
    }

    /// <summary>
    /// Is_busy drops repeated taps while a back navigation is still awaited. It is cleared only
    /// after NavigateBackAsync completes.
    /// </summary>
    private async Task ProcessBTCmdCancelBarcodeScan() {
      if(Is_busy) {
        return;
      }
      Is_busy = true;
      
      await UISys.Get.NavigateBackAsync();
      
      Is_busy = false;
    }

    #endregion ビュからのイベント通知

    #region Delegateからのイベント通知
    #endregion Delegateからのイベント通知

    #region Other
    #endregion Other
  }
}
