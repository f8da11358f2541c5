using System;

using Xamarin.Forms;

using FenroTro.AppLogic.Common;

namespace FenroTro.AppLogic.Systems
{
    /// <summary>
    /// Creates objects and pages for the app and binds view models to pages.
    /// </summary>
    public interface IAppFactory
    {
        bool            Init();
        void            ShutDown();

        /// <summary>
        /// Must stay public because XAML loading uses reflection; an instance already created is
        /// returned again, like a singleton.
        /// </summary>
        T               Resolve<T>();// 외부에서 멤버로 접근이 가능해야함(비쥬얼 Issue 및 Reflection 사용한 Xaml 로딩 때문) // Singleton처럼 관리함(이미 생성되어 있는 경우 건네 줌, Resolve형태에서는 RegisterType과 RegisterInstance 없이)
        object          Resolve(Type type);
        Page            CreateAndBindPage(Type view_model_type);
        bool            ResolveAndBindPage<TViewModel>(Page view_object, object parameter = null);
        PageViewType    GetPageViewType(Page view_object);
    }
}
