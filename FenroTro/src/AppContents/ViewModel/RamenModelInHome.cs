/*
 * A home-list row that is either a ramen entry filled from a client DB row or an ad slot holding
 * only a native ad unit id.
 */
using Xamarin.Forms;

using FenroTro.AppContents.Model;
using FenroTro.AppLogic.Data;

namespace FenroTro.AppContents.ViewModel {
  public class RamenModelInHome :SimpleRamenModel {
    public string Ad_mob_unit_id {
      get; private set;
    } = "";
    
    
    public RamenModelInHome() {
    }

    public void SetData(CDBRowData row_data, bool is_set_ad) {
      if(!is_set_ad) {
        SetData(row_data);
        return;
      }

      Ad_mob_unit_id = AppLogic.Common.Util.GetNativeAdIdInAD();
    }
  }
}
