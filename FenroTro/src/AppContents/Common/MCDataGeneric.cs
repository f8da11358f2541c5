/*
 * Tracks, per int key, the callback currently registered through a subscribe/unsubscribe delegate
 * pair chosen from T, in two separate sets, STATIC and DYNAMIC. AddMCSubscribeData replaces the
 * callback for a key by unsubscribing the old one before subscribing the new one. UnSubscribeMC
 * tears down one whole set at once. The view model given to either method is passed straight
 * through to the delegates. When T is neither ResultResFromServer nor Object, the delegates stay
 * null, so every add returns false and nothing is stored.
 */
using System;
using System.Collections.Generic;

using FenroTro.AppContents.ViewModel.Base;

using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Systems;

namespace FenroTro.AppContents.Common
{
    public class MCDataGeneric<T> where T : class
    {
        /// <summary>
        /// Keyed by the api_no given to AddMCSubscribeData, with at most one callback per key in
        /// each set.
        /// </summary>
        private Dictionary<int, Action<T>> _dic_static_action_data = new Dictionary<int, Action<T>>();
        private Dictionary<int, Action<T>> _dic_dynamic_action_data = new Dictionary<int, Action<T>>();
        
        /// <summary>
        /// Both delegates return bool, but only the subscribe result is checked.
        /// </summary>
        private Func<object, int, Action<T>, bool> _func_mc_subscribe;
        private Func<object, int, Action<T>, bool> _func_mc_unsubscribe;
        
        public MCDataGeneric()
        {
            Type gene_type = typeof(T);
            if (gene_type != null )
            {
                // This is an exact type match, so a class derived from ResultResFromServer falls
                // through and leaves both delegates null.
                if( gene_type == typeof(ResultResFromServer))
                {
                    SetFunc(Util.TMCSubscribeBySvrApi<T>, Util.TMCUnsubscribeBySvrApi<T>);
                }
                else if( gene_type == typeof(Object))
                {
                    SetFunc(Util.TMCSubscribeByCMD<T>, Util.TMCUnsubscribeByCMD<T>);
                }
            }
            else
            {
                SetFunc(null, null);
            }
        }

        private void SetFunc(Func<object, int, Action<T>, bool> func_subscribe, Func<object, int, Action<T>, bool> func_unsubscribe)
        {
            _func_mc_subscribe = func_subscribe;
            _func_mc_unsubscribe = func_unsubscribe;
        }
        
        #region _.Public Method
        /// <summary>
        /// Calls unsubscribe for each stored callback of the chosen set, then empties that set even
        /// when no unsubscribe delegate exists. The other set is left as it is.
        /// </summary>
        public void UnSubscribeMC(BaseViewModel view_model, MCSubscribeType type)
        {
            switch (type)
            {
                case MCSubscribeType.STATIC:
                    if (_func_mc_unsubscribe != null)
                    {
                        foreach (KeyValuePair<int, Action<T>> action_data in _dic_static_action_data)
                        {
                            _func_mc_unsubscribe(view_model, action_data.Key, action_data.Value);
                        }
                    }
                    _dic_static_action_data.Clear();
                    break;
                case MCSubscribeType.DYNAMIC:
                    if (_func_mc_unsubscribe != null)
                    {
                        foreach (KeyValuePair<int, Action<T>> action_data in _dic_dynamic_action_data)
                        {
                            _func_mc_unsubscribe(view_model, action_data.Key, action_data.Value);
                        }
                    }
                    _dic_dynamic_action_data.Clear();
                    break;
            }
        }
        public bool AddMCSubscribeData(BaseViewModel view_model, int api_no, Action<T> call_back, MCSubscribeType type)
        {
            switch (type)
            {
                case MCSubscribeType.STATIC:
                    // If a different callback is already on this key, the old one is unsubscribed
                    // and dropped before the new one is tried.
                    if (_dic_static_action_data.TryGetValue(api_no, out Action<T> cur_static_action))
                    {
                        // Delegate equality compares target and method, so passing the same method
                        // of the same object again counts as already subscribed and returns true
                        // without a new subscription.
                        if (cur_static_action == call_back) return true;
                        
                        _func_mc_unsubscribe?.Invoke(view_model, api_no, cur_static_action);
                        _dic_static_action_data.Remove(api_no);
                    }
                    break;
                case MCSubscribeType.DYNAMIC:
                    if (_dic_dynamic_action_data.TryGetValue(api_no, out Action<T> cur_dynamic_action))
                    {
                        if (cur_dynamic_action == call_back) return true;
                        
                        _func_mc_unsubscribe?.Invoke(view_model, api_no, cur_dynamic_action);
                        _dic_dynamic_action_data.Remove(api_no);
                    }
                    break;
            }
            
            // The callback is only stored once subscribe succeeds. After a failure the old
            // callback is already unsubscribed and removed, so nothing is kept for that key.
            if (_func_mc_subscribe == null || !_func_mc_subscribe(view_model, api_no, call_back)) return false;
            
            // An MCSubscribeType value other than STATIC or DYNAMIC skips both switches, so
            // subscribe still runs but the callback is not recorded and true is returned.
            switch (type)
            {
                case MCSubscribeType.STATIC:
                    _dic_static_action_data[api_no] = call_back;
                    break;
                case MCSubscribeType.DYNAMIC:
                    _dic_dynamic_action_data[api_no] = call_back;
                    break;
            }
            return true;
        }
        #endregion
    }
}
