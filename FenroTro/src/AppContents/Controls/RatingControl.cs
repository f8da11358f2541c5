/*
 * Five-star rating view that shows and edits an int Rating counted in half stars, two points per
 * star. Each star image reports touches, and a touch picks a rating from the star's index and
 * which half of the star is under the finger. The rating is previewed while the finger moves and
 * committed on release, or reverts to the last committed value on cancel or vertical exit.
 * TouchGameRatingState separates preview from committed changes, so only committed ones become the
 * restore value in _prev_rating. Every preview and commit runs the bound Command, and a parent
 * ScrollView or CustomListView can be kept from scrolling during the touch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FenroTro.TouchTracking;
using FenroTro.AppLogic.Systems;
using FenroTro.AppLogic.Common;

namespace FenroTro.AppContents.Controls
{
    public class RatingControl : ContentView
    {
        #region _.Create Bindable Property of View
        /// <summary>
        /// With half, an odd Rating draws a half star; with full, that star is drawn empty, though
        /// the stored Rating stays odd.
        /// </summary>
        public enum PrecisionType
        {
            full,
            half
        }

        private const int BACK_GRID_ID = 100;

        /// <summary>
        /// When false, both touch handlers return at once, so the stars only display the rating.
        /// </summary>
        public static readonly BindableProperty IsTouchTrackingProperty =
            BindableProperty.Create(propertyName: "IsTouchTracking",
                                    returnType: typeof(bool),
                                    declaringType: typeof(RatingControl),
                                    defaultValue: true,
                                    defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Each change redraws the stars and, outside a preview, also updates the restore value.
        /// </summary>
        public static readonly BindableProperty RatingProperty =
            BindableProperty.Create(propertyName: "Rating",
                                    returnType: typeof(int),
                                    declaringType: typeof(RatingControl),
                                    defaultValue: 0,
                                    defaultBindingMode: BindingMode.OneWay,
                                    propertyChanged: UpdateStarsDisplay);

        public static readonly BindableProperty PrecisionProperty =
            BindableProperty.Create(propertyName: "Precision",
                                    returnType: typeof(PrecisionType),
                                    declaringType: typeof(RatingControl),
                                    defaultValue: PrecisionType.half,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: OnPrecisionPropertyChanged);

        public static readonly BindableProperty ImageFullStarProperty =
            BindableProperty.Create(propertyName: "Image_full_star",
                                    returnType: typeof(ImageSource),
                                    declaringType: typeof(RatingControl),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: UpdateStarsDisplay);

        public static readonly BindableProperty ImageEmptyStarProperty =
            BindableProperty.Create(propertyName: "Image_empty_star",
                                    returnType: typeof(ImageSource),
                                    declaringType: typeof(RatingControl),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: UpdateStarsDisplay);

        public static readonly BindableProperty ImageHalfStarProperty =
            BindableProperty.Create(propertyName: "Image_half_star",
                                    returnType: typeof(ImageSource),
                                    declaringType: typeof(RatingControl),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: UpdateStarsDisplay);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(propertyName: "Command",
                                    returnType: typeof(ICommand),
                                    declaringType: typeof(RatingControl),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(propertyName: "CommandParameter",
                                    returnType: typeof(object),
                                    declaringType: typeof(ImageButton),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// When true, which is the default, touches leave the parent's scrolling alone; only false
        /// lets TrySetEnableScrollParent lock it.
        /// </summary>
        public static readonly BindableProperty IsScrollWhenTouchProperty =
            BindableProperty.Create(propertyName: "IsEnableScrollParentWhenTouch",
                                    returnType: typeof(bool),
                                    declaringType: typeof(RatingControl),
                                    defaultValue: true,
                                    defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Must be the enclosing ScrollView or CustomListView for scroll locking to happen; other
        /// types are ignored.
        /// </summary>
        public static readonly BindableProperty ParentVisualElementProperty =
            BindableProperty.Create(propertyName: "ParentVisualElement",
                                    returnType: typeof(VisualElement),
                                    declaringType: typeof(RatingControl),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Set by this control to SETTING_RATING during a preview and to COMPLTE_SET_RATING after a
        /// commit, so a binding or the Command can tell the two apart.
        /// </summary>
        public static readonly BindableProperty TouchGameRatingStateProperty =
            BindableProperty.Create(propertyName: "TouchGameRatingState",
                                    returnType: typeof(TouchRatingState),
                                    declaringType: typeof(RatingControl),
                                    defaultValue: TouchRatingState.NONE,
                                    defaultBindingMode: BindingMode.OneWay);
        #endregion

        #region _.Public Property for Binding
        public bool IsTouchTracking
        {
            get { return (bool)GetValue(IsTouchTrackingProperty); }
            set { SetValue(IsTouchTrackingProperty, value); }
        }
        
        public int Rating
        {
            get { return (int)GetValue(RatingProperty); }
            set { SetValue(RatingProperty, value); }
        }

        public PrecisionType Precision
        {
            get { return (PrecisionType)GetValue(PrecisionProperty); }
            set { SetValue(PrecisionProperty, value); }
        }

        public ImageSource Image_full_star
        {
            get { return (ImageSource)GetValue(ImageFullStarProperty); }
            set { SetValue(ImageFullStarProperty, value); }
        }

        public ImageSource Image_empty_star
        {
            get { return (ImageSource)GetValue(ImageEmptyStarProperty); }
            set { SetValue(ImageEmptyStarProperty, value); }
        }

        public ImageSource Image_half_star
        {
            get { return (ImageSource)GetValue(ImageHalfStarProperty); }
            set { SetValue(ImageHalfStarProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public bool IsEnableScrollParentWhenTouch
        {
            get { return (bool)GetValue(IsScrollWhenTouchProperty); }
            set { SetValue(IsScrollWhenTouchProperty, value); }
        }

        public VisualElement ParentVisualElement
        {
            get { return (VisualElement)GetValue(ParentVisualElementProperty); }
            set { SetValue(ParentVisualElementProperty, value); }
        }

        public TouchRatingState TouchGameRatingState
        {
            get { return (TouchRatingState)GetValue(TouchGameRatingStateProperty); }
            set { SetValue(TouchGameRatingStateProperty, value); }
        }
        #endregion

        #region _.Private Field
        /// <summary>
        /// These must match the grid's ColumnSpacing and the number of star images, since the
        /// half-star boundary is computed from them.
        /// </summary>
        private const float _column_spacing = 4;
        private const int _column_count = 5;
        /// <summary>
        /// Zero until a positive Width or WidthRequest is seen. With a zero half width, no touch
        /// with non-negative X counts as a left half, so every touch gives an even rating.
        /// </summary>
        private float _column_width;
        private float _column_half_width;

        private TouchTrackingGrid _back_grid;
        private List<TouchTrackingImage> _star_images { get; set; }

        /// <summary>
        /// Last committed rating, restored when a preview is cancelled.
        /// </summary>
        private int _prev_rating = 0;
        /// <summary>
        /// DateTime.MinValue means no press is currently being timed for the release vibration.
        /// </summary>
        private DateTime _first_touch_press_time_ = DateTime.MinValue;
        #endregion

        #region _.Public Static
        /// <summary>
        /// Skips a null command or one whose CanExecute returns false.
        /// </summary>
        public static void Execute(ICommand command, object cmd_param)
        {
            if (command == null) return;

            if (!command.CanExecute(cmd_param))
            {
                return;
            }

            command.Execute(cmd_param);
        }
        #endregion

        #region _.Method of make view and event
        public RatingControl()
        {
            MakeTouchTrackingObject();
        }

        /// <summary>
        /// Star i sits in grid column i and gets tracking id i, which the touch handler turns back
        /// into a star number. The grid gets BACK_GRID_ID so its own events can be told apart.
        /// </summary>
        private void MakeTouchTrackingObject()
        {
            // IsTouchTracking is read during construction, when it still holds its default. Later
            // values reach the grid and stars only through OnPropertyChanged.
            _back_grid = new TouchTrackingGrid(IsTouchTracking)
            {
                ColumnSpacing = _column_spacing
            };
            _back_grid.SetIDAndTouchHandler(BACK_GRID_ID, OnTouchTrackingGridAction);

            _star_images = new List<TouchTrackingImage>();
            for (int i = 0; i < _column_count; i++)
            {
                // Width here comes from the grid's WidthRequest at construction time; the real
                // half-star boundary comes from CalculateColumnSizeInRatingGrid.
                TouchTrackingImage star_image = new TouchTrackingImage(IsTouchTracking)
                {
                    WidthRequest = _back_grid.WidthRequest / _column_count,
                    Aspect = Aspect.AspectFit,
                };
                star_image.SetIDAndTouchHandler(i, OnTouchTrackingImageAction);

                _star_images.Add(star_image);
                _back_grid.Children.Add(_star_images[i], i, 0);
            }

            this.Content = _back_grid;
        }

        /// <summary>
        /// Reacts by name to IsTouchTracking, the two width properties and Rating. The star redraw
        /// for Rating happens separately, in its change callback.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == null) return;

            if (propertyName == "IsTouchTracking")
            {
                _back_grid.SetTouchTracking(IsTouchTracking);
                foreach (TouchTrackingImage star_image in _star_images)
                {
                    star_image.SetTouchTracking(IsTouchTracking);
                }
            }
            else if (propertyName == "WidthRequest")
            {
                // Both WidthRequest and Width trigger the recalculation, so whichever changed last
                // sets the column width.
                CalculateColumnSizeInRatingGrid(this.WidthRequest);
            }
            else if (propertyName == "Width")
            {
                CalculateColumnSizeInRatingGrid(this.Width);
            }
            else if (propertyName == "Rating")
            {
                // Only changes made outside a preview become the restore value; during
                // SETTING_RATING, _prev_rating keeps the last committed rating.
                if( TouchGameRatingState == TouchRatingState.NONE
                    || TouchGameRatingState == TouchRatingState.COMPLTE_SET_RATING)
                {
                    _prev_rating = this.Rating;
                }
            }
        }
        #endregion

        /// <summary>
        /// Divides the width left after the four gaps between five columns. Example: width 216
        /// minus 4 × 4 of spacing leaves 200, so each column is 40 and the half-star boundary is at
        /// 20. Non-positive widths keep the old values.
        /// </summary>
        private void CalculateColumnSizeInRatingGrid(double width_value)
        {
            if (width_value <= 0) return;
            
            float total_spacing_width = _column_spacing * (_column_count - 1);
            
            _column_width = (float)((width_value - total_spacing_width) / _column_count);
            _column_half_width = _column_width * 0.5f;
        }

        #region Bindable property change event
        private static void UpdateStarsDisplay(BindableObject bindable, object old_value, object new_value)
        {
            RatingControl rating_control = bindable as RatingControl;
            if (rating_control == null) return;

            rating_control.UpdateStarsDisplay();
        }

        private static void OnPrecisionPropertyChanged(BindableObject bindable, object old_value, object new_value)
        {
            RatingControl rating_control = bindable as RatingControl;
            if (rating_control == null) return;

            rating_control.UpdateStarsDisplay();
        }
        #endregion

        /// <summary>
        /// Resets every star's source from Rating, Precision and the three images, so a change to
        /// any of them redraws the whole row.
        /// </summary>
        private void UpdateStarsDisplay()
        {
            for (int i = 0; i < _star_images.Count; i++)
            {
                _star_images[i].Source = GetStarSource(i);
            }
        }

        /// <summary>
        /// Rating 7 gives 3 full stars and a remainder of 1: positions 1 to 3 get the full image,
        /// position 4 the half image (or the empty one under full precision), and position 5 the
        /// empty image.
        /// </summary>
        private ImageSource GetStarSource(int position)
        {
            int cur_rating = this.Rating;
            int cur_one_base_position = position + 1;

            int remain_count_of_full_star = (int)Math.Truncate(cur_rating * 0.5f);
            int remain_count_of_half_star;
            Math.DivRem(cur_rating, 2, out remain_count_of_half_star);

            if (cur_one_base_position <= remain_count_of_full_star)
            {
                return Image_full_star;
            }
            else if (cur_one_base_position <= (remain_count_of_full_star + 1) && 0 < remain_count_of_half_star)
            {
                if (this.Precision.Equals(PrecisionType.half))
                {
                    return Image_half_star;
                }
                else {
                    return Image_empty_star;
                }
            }

            return Image_empty_star;
        }

        /// <summary>
        /// Sets the committed state before assigning Rating, so the Rating handler also stores the
        /// value as the restore value. _prev_rating is assigned again for the case where Rating was
        /// unchanged and no change event fired.
        /// </summary>
        private void SetStarRating(int rating, bool is_apply_change)
        {
            TouchGameRatingState = TouchRatingState.COMPLTE_SET_RATING;

            Rating = rating;
            _prev_rating = this.Rating;

            Execute(Command, CommandParameter);
        }

        /// <summary>
        /// The state goes to SETTING_RATING first so that this change does not overwrite
        /// _prev_rating.
        /// </summary>
        private void ViewStarRating(int rating)
        {
            TouchGameRatingState = TouchRatingState.SETTING_RATING;
            
            Rating = rating;
            Execute(Command, CommandParameter);
        }

        /// <summary>
        /// Handles touches on one star. The star index and touch X give a candidate rating, which
        /// the switch then previews, commits or discards depending on the touch type.
        /// </summary>
        private void OnTouchTrackingImageAction(object sender, TouchActionEventArgs args)
        {
            if (IsTouchTracking == false) return;

            TouchTrackingImage touch_image = sender as TouchTrackingImage;
            if (touch_image == null) return;

            // Only ids 0 to 4, as given to the star images, are accepted.
            if (touch_image.Id_in_tracking < 0 || _column_count <= touch_image.Id_in_tracking) return;

            int cur_one_base_star_number = touch_image.Id_in_tracking + 1;

            // A touch left of the half width gives 2n - 1, otherwise 2n. Example: with 40-wide
            // columns on the third star, X = 12 gives 5 and X = 30 gives 6.
            int other_star_position = (args.Location.X < _column_half_width) ? 1 : 0;
            int new_rating_value = (cur_one_base_star_number * 2) - other_star_position;

            // On the first star's left half, a touch left of 48% of the half width drops to 0.
            // Example: with a half width of 20, X = 9 is under 9.6 and becomes 0, while X = 12
            // stays 1.
            if (new_rating_value == 1)
            {
                if (args.Location.X < _column_half_width * 0.48f)
                {
                    new_rating_value = 0;
                }
            }

            // The bounds come from LRConst, so the range 0 to 10 produced above may be narrowed
            // here.
            new_rating_value = Math.Min(Math.Max(new_rating_value, LRConst.MIN_RAMEN_RATING_VALUE), LRConst.MAX_RAMEN_RATING_VALUE);
            
            // Runs before Rating is updated below, so its Rating comparisons see the value from
            // before this touch.
            TryVibrate( new_rating_value, args);
            switch (args.Type )
            {
                // A press locks the parent only when it changes the rating; release and cancel
                // unlock it regardless.
                case TouchActionType.Pressed:
                    if (Rating != new_rating_value)
                    {
                        ViewStarRating(new_rating_value);
                        TrySetEnableScrollParent(false);
                    }
                    break;
                case TouchActionType.Moved:
                    if (Rating != new_rating_value)
                    {
                        ViewStarRating(new_rating_value);
                    }
                    break;
                // A release always commits, even when the rating has not changed, so the Command
                // runs on every release.
                case TouchActionType.Released:
                    TrySetEnableScrollParent(true);
                    SetStarRating(new_rating_value, true);
                    break;
                case TouchActionType.Entered:
                    if (Rating != new_rating_value && args.IsInContact)
                    {
                        ViewStarRating(new_rating_value);
                        TrySetEnableScrollParent(false);
                    }
                    break;
                // Leaving above or below the star cancels the preview; leaving sideways is acted
                // on only at the two outer stars.
                case TouchActionType.Exited:
                    if ( args.Location.Y < touch_image.Y || touch_image.Y + touch_image.Height < args.Location.Y )
                    {
                        TrySetEnableScrollParent(true);
                        //Cancel Preview touched action
                        SetStarRating(_prev_rating, false);
                        break;
                    }

                    // Sliding off the left edge of the first star commits 0.
                    if (touch_image.Id_in_tracking == 0)
                    {
                        if (args.Location.X <= touch_image.X)
                        {
                            TrySetEnableScrollParent(true);
                            //Set Rating 0
                            SetStarRating(0, true);
                            break;
                        }
                    }
                    else if (cur_one_base_star_number == _column_count)
                    {
                        // Sliding off the right edge of the last star commits the value computed
                        // for this event.
                        if (touch_image.Width < args.Location.X)
                        {
                            TrySetEnableScrollParent(true);
                            //apply rating
                            SetStarRating(new_rating_value, true);
                        }
                    }
                    break;
                case TouchActionType.Cancelled:
                    TrySetEnableScrollParent(true);
                    //Cancel Preview touched action
                    SetStarRating(_prev_rating, false);
                    break;
            }
        }

        /// <summary>
        /// Locks or unlocks the parent's scrolling: for a ScrollView through InputTransparent,
        /// where true blocks it, and for a CustomListView through IsEnableScroll. Each is written
        /// only when the value would change.
        /// </summary>
        private void TrySetEnableScrollParent(bool is_enable_scroll)
        {
            if (IsEnableScrollParentWhenTouch || this.ParentVisualElement == null) return;

            ScrollView parent_scroll_view = ParentVisualElement as ScrollView;
            if (parent_scroll_view != null)
            {
                if (parent_scroll_view.InputTransparent == is_enable_scroll)
                {
                    parent_scroll_view.InputTransparent = !is_enable_scroll;
                }
            }
            else
            {
                CustomListView parent_list_view = ParentVisualElement as CustomListView;
                if (parent_list_view != null)
                {
                    if (parent_list_view.IsEnableScroll != is_enable_scroll)
                    {
                        parent_list_view.IsEnableScroll = is_enable_scroll;
                    }
                }
            }
        }

        /// <summary>
        /// Vibrates on a press in contact, on a release held longer than
        /// LRConst.MIN_RELEASE_TIME_IN_RATING_CONTROL seconds after that press, and on Entered or
        /// Moved in contact when the touch would change the rating. This gives one buzz per step
        /// while dragging.
        /// </summary>
        private void TryVibrate(int cur_rating, TouchActionEventArgs args)
        {
            switch (args.Type)
            {
                case TouchActionType.Pressed:
                    if (args.IsInContact == true)
                    {
                        _first_touch_press_time_ = DateTime.Now;
                        Util.DoVibrate(LRConst.SETTING_VIBRATION_TIME_IN_RATING_CONTROL);
                    }
                    else
                    {
                        _first_touch_press_time_ = DateTime.MinValue;
                    }
                    break;
                // The timestamp is reset here, so a second release without a new press does not
                // vibrate.
                case TouchActionType.Released:
                    if (_first_touch_press_time_ == DateTime.MinValue) break;
                    
                    TimeSpan curPressTimeSpan = DateTime.Now - _first_touch_press_time_;
                    _first_touch_press_time_ = DateTime.MinValue;
                    if (LRConst.MIN_RELEASE_TIME_IN_RATING_CONTROL < curPressTimeSpan.TotalSeconds)
                    {
                        Util.DoVibrate(LRConst.SETTING_VIBRATION_TIME_IN_RATING_CONTROL);
                    }
                    break;
                case TouchActionType.Entered:
                    if (args.IsInContact == true)
                    {
                        if(Rating != cur_rating)
                        {
                            Util.DoVibrate(LRConst.SETTING_VIBRATION_TIME_IN_RATING_CONTROL);
                        }
                    }
                    break;
                case TouchActionType.Moved:
                    if (args.IsInContact == true)
                    {
                        if (Rating != cur_rating)
                        {
                            Util.DoVibrate(LRConst.SETTING_VIBRATION_TIME_IN_RATING_CONTROL);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles touch events raised by the background grid rather than by a star, accepting only
        /// the grid tagged BACK_GRID_ID.
        /// </summary>
        private void OnTouchTrackingGridAction(object sender, TouchActionEventArgs args)
        {
            if (IsTouchTracking == false) return;

            TouchTrackingGrid back_grid = sender as TouchTrackingGrid;
            if ( back_grid == null || back_grid.Id_in_tracking != BACK_GRID_ID ) return;

            switch (args.Type)
            {
                // Commits whatever Rating the last preview left, making that preview final.
                case TouchActionType.Released:
                    TrySetEnableScrollParent(true);
                    //적재적소에 필요
                    SetStarRating(this.Rating, true);
                    break;
                // Leaving the grid above or below cancels the preview, the same way the star
                // handler does.
                case TouchActionType.Exited:
                    if (args.Location.Y < back_grid.Y || back_grid.Y + back_grid.Height < args.Location.Y)
                    {
                        TrySetEnableScrollParent(true);
                        //Cancel Preview touched action
                        SetStarRating(_prev_rating, false);
                        break;
                    }
                    break;
            }
        }
    }
}
