namespace FenroTro.Droid
{
    // Ids of the app's own resources under Resources/ (drawable, layout and the ids its layout
    // declares), in the numbering of the generated Resource.Designer.cs.
    public partial class Resource
    {
        public partial class Drawable
        {
            public static int goku_black = 2131165184;
        }

        public partial class Id
        {
            public static int ad_body = 2131230720;
            public static int ad_call_to_action = 2131230721;
            public static int ad_headline = 2131230722;
        }

        public partial class Layout
        {
            public static int AdMobNative = 2131427328;
        }
    }
}
