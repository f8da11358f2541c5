/*
 * Stores per-user values in local storage through the LocalData base class. Every user key is
 * first turned into "<user_no>_<key>" and, through the MakeKey override, gets a "_uld_" prefix.
 * The My* variants fill in InfoSys.Get.My_user_no. On top of that, the file keeps the current
 * user's favourite ramen numbers in a HashSet. The set is loaded from one comma-separated string
 * in PostInit, and each add or delete saves the whole set again.
 */
using System.Collections.Generic;
using System.Linq;

using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Systems;

namespace FenroTro.AppLogic.Data
{
    public class UserLocalData : LocalData
    {
        /// <summary>
        /// The instance is owned by InfoSys, not created here.
        /// </summary>
        public static UserLocalData Get
        {
            get
            {
                return InfoSys.Get.User_local_data;
            }
        }

        //============================================================
        // Main Interface
        //============================================================

        public bool Init()
        {
            return true;
        }

        /// <summary>
        /// Loading happens here rather than in Init, and it reads under whatever My_user_no InfoSys
        /// holds at that moment.
        /// </summary>
        public void PostInit()
        {
            LoadLocalData();
        }

        public void ShutDown()
        {

        }

        //------------------------------------------------------------
        // Main Process
        //------------------------------------------------------------

        private void LoadLocalData()
        {
            LoadMyFavoritesRamenList();
        }

        //============================================================
        // Key
        //============================================================

        private const string PREFIX_USER_LOCAL_DATA = "_uld_";

        /// <summary>
        /// Adds the local-data prefix and a trailing underscore. For example, "abc" becomes
        /// "_uld_abc_". An empty key maps to an empty string.
        /// </summary>
        protected override string MakeKey(string key)
        {
            if (key.IsNullorEmpty())
            {
                return "";
            }

            return PREFIX_USER_LOCAL_DATA + key + "_";
        }

        /// <summary>
        /// For example, user 42 with key "favorites_ramen_list" gives "42_favorites_ramen_list". An
        /// empty key or a user number rejected by Util.CheckUserNo yields an empty string, which is
        /// then passed on to the base-class call.
        /// </summary>
        private string MakeUserKey(uint user_no, string key)
        {
            if (key.IsNullorEmpty() == true ||
                Util.CheckUserNo(user_no) == false)
            {
                return "";
            }

            return user_no.ToString() + "_" + key;
        }

        //============================================================
        // Data : Object
        //============================================================

        public object GetUserObjData(uint user_no, string key)
        {
            string make_key = MakeUserKey(user_no, key);
            return GetObjData(make_key);
        }

        public bool SaveUserObjData(uint user_no, string key, object data, bool is_auto_save = true)
        {
            string make_key = MakeUserKey(user_no, key);
            return SaveObjData(make_key, data, is_auto_save);
        }

        /// <summary>
        /// default_data is handed to the base GetData along with the key.
        /// </summary>
        public T GetUserData<T>(uint user_no, string key, T default_data = default)
        {
            string make_key = MakeUserKey(user_no, key);
            return GetData(make_key, default_data);
        }

        public bool SaveUserData<T>(uint user_no, string key, T data, bool is_auto_save = true)
        {
            string make_key = MakeUserKey(user_no, key);
            return SaveData(make_key, data, is_auto_save);
        }

        public void DelUserData(uint user_no, string key, bool is_auto_save = true)
        {
            string make_key = MakeUserKey(user_no, key);
            DelData(make_key, is_auto_save);
        }

        //============================================================
        // Data : My User Data
        //============================================================

        public object GetMyUserObjData(string key)
        {
            // Each My* wrapper calls the matching per-user method with InfoSys.Get.My_user_no read
            // at call time, so they follow user changes without reloading.
            return GetUserObjData(InfoSys.Get.My_user_no, key);
        }

        public bool SaveMyUserObjData(string key, object data, bool is_auto_save = true)
        {
            return SaveUserObjData(InfoSys.Get.My_user_no, key, data, is_auto_save);
        }

        public T GetMyUserData<T>(string key, T default_data = default)
        {
            return GetUserData(InfoSys.Get.My_user_no, key, default_data);
        }

        public bool SaveMyUserData<T>(string key, T data, bool is_auto_save = true)
        {
            return SaveUserData(InfoSys.Get.My_user_no, key, data, is_auto_save);
        }

        public void DelMyUserData(string key, bool is_auto_save = true)
        {
            DelUserData(InfoSys.Get.My_user_no, key, is_auto_save);
        }

        //============================================================
        // Data : Favorites Ramen List
        //============================================================

        public HashSet<uint> Hashset_favorites_ramen { get; private set; } = new HashSet<uint>();

        public void LoadMyFavoritesRamenList()
        {
            // The list is stored as one string, for example "3,7,12", under a single key.
            string data = GetMyUserData<string>("favorites_ramen_list", "");
            if (data.IsNullorEmpty())
            {
                return;
            }

            // uint.Parse throws FormatException for an entry that is not a number, such as one
            // left empty by a trailing comma. A missing or empty string leaves the current set
            // unchanged.
            Hashset_favorites_ramen = new HashSet<uint>(data.Split(',').Select(uint.Parse));
        }

        public bool SaveMyFavoritesRamenList(HashSet<uint> data, bool is_auto_save = true)
        {
            // A null or empty set removes the stored key instead of saving an empty string.
            if (data.IsNullorEmpty())
            {
                DelMyUserData("favorites_ramen_list", is_auto_save);
                return true;
            }

            // The order of the saved numbers follows the HashSet's enumeration order, which is the
            // order the favourites were added, since removals rebuild the set.
            var data_string = string.Join(",", data);
            return SaveMyUserData("favorites_ramen_list", data_string, is_auto_save);
        }

        public bool AddMyFavoritesRamen(uint ramen_no)
        {
            if (!Hashset_favorites_ramen.Contains(ramen_no))
            {
                Hashset_favorites_ramen.Remove(ramen_no);
            }

            // HashSet.Add ignores a number that is already present, but the set is saved either
            // way.
            Hashset_favorites_ramen.Add(ramen_no);
            return SaveMyFavoritesRamenList(Hashset_favorites_ramen);
        }

        public bool DelMyFavoritesRamen(uint ramen_no)
        {
            // Returns false without saving when the number is not a favourite.
            if (!Hashset_favorites_ramen.Contains(ramen_no))
            {
                return false;
            }

            Hashset_favorites_ramen.Remove(ramen_no);
            // Rebuilt so the freed slot is not reused by the next add, which keeps the set in the
            // order the favourites were added. It goes through a list because a set copied from a
            // set can keep the freed slot.
            Hashset_favorites_ramen = new HashSet<uint>(Hashset_favorites_ramen.ToList());
            return SaveMyFavoritesRamenList(Hashset_favorites_ramen);
        }

        public void DelMyAllFavoritesRamen()
        {
            // Clears in place, unlike the delete path, and deletes the stored key with the default
            // auto-save.
            Hashset_favorites_ramen.Clear();
            DelMyUserData("favorites_ramen_list");
        }

        public bool IsFavoritesRamen(uint ramen_no)
        {
            return Hashset_favorites_ramen.Contains(ramen_no);
        }
    }
}
