/*
 * Chooses the list cell template for each item: RamenModelInHome entries with a null or empty ad
 * unit id get the item template, and those with one get the ad template. Items of any other type
 * get null. The last template chosen is also kept in Selected_data_template.
 */
using FenroTro.AppContents.ViewModel;
using FenroTro.AppLogic.Common;
using Xamarin.Forms;

namespace FenroTro.AppContents.Model
{
    public class RamenModelInHomeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Item_data_template { get; set; }
        public DataTemplate Ad_data_template { get; set; }
        
        public DataTemplate Selected_data_template { get; private set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is RamenModelInHome model == false) { return null; }

            if(model.Ad_mob_unit_id.IsNullorEmpty())
            {
                Selected_data_template = Item_data_template;
                return Item_data_template;
            }

            Selected_data_template = Ad_data_template;
            return Ad_data_template;
        }
    }
}
