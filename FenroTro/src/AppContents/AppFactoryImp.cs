/*
 * Builds an Autofac container of view models and keeps two tables: view model type to page type,
 * and page type to PageViewType. Init runs Register, which creates the builder, records each view
 * model and page pair through RegisterView, then builds the container. Until that succeeds, both
 * Resolve methods return default or null. CreateAndBindPage makes the mapped page by reflection
 * and binds its resolved view model, ResolveAndBindPage binds a view model to an existing page and
 * starts its async initialization, and GetPageViewType reads the page kind back from a page's
 * type.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Autofac;

using FenroTro.AppLogic.Systems;
using FenroTro.AppLogic.Common;
using FenroTro.AppContents.ViewModel;
using FenroTro.AppContents.ViewModel.Base;
using FenroTro.AppContents.View;

namespace FenroTro.AppContents
{
    // @Desc : 앱 팩토리 구현
    public class AppFactoryImp : IAppFactory
	{
		#region Fields
		/// <summary>
		/// Stays null until Register builds it, which is what the null checks in Resolve test for.
		/// </summary>
		IContainer _container;
		ContainerBuilder _container_builder;

		/// <summary>
		/// Keys are view model types and values are page types; CreateAndBindPage reads it to
		/// choose the page class.
		/// </summary>
		Dictionary<Type, Type> _dic_view_model_mapping;
		/// <summary>
		/// Keyed by the exact page class, so GetPageViewType matches only registered types, not
		/// their subclasses.
		/// </summary>
		Dictionary<Type, PageViewType> _dic_page_view_type;
		#endregion


		#region Constructor
		public AppFactoryImp()
		{
			_dic_view_model_mapping = new Dictionary<Type, Type>();
			_dic_page_view_type = new Dictionary<Type, PageViewType>();
		}
		#endregion



		#region IAppFactory
		// @Desc : 팩토리 초기화
		public bool Init()
		{
			// Register fails only when RegisterViewModel finds no builder.
			if (false == Register())
			{
				return false;
			}

			return true;
		}

		// @Desc : 종료
		public void ShutDown()
		{
		}

		// @Desc : 해당 타입 인스턴스 생성
		public T Resolve<T>()
		{
			if (null == _container)
				return default(T);

			return _container.Resolve<T>();
		}

		// @Desc : 해당 타입 인스턴스 생성
		public object Resolve(Type type)
		{
			if (null == _container)
				return null;

			return _container.Resolve(type);
		}
		#endregion


		void Register<TInterface, TImplementation>() where TImplementation : TInterface
		{
			_container_builder.RegisterType<TImplementation>().As<TInterface>();
		}

		void Register<T>() where T : class
		{
			_container_builder.RegisterType<T>();
		}

		void RegisterView<TViewModel, TView>(PageViewType view_type) where TView : class
		{
			_container_builder.RegisterType<TViewModel>();
			// Dictionary.Add throws on a key it already holds, so each view model and each page
			// type can be registered only once; running Init a second time would throw here.
			_dic_view_model_mapping.Add(typeof(TViewModel), typeof(TView));
			_dic_page_view_type.Add(typeof(TView), view_type);
		}


		// @Desc : 주어진 뷰모델에 해당하는 페이지 생성
		public Page CreateAndBindPage(Type view_model_type)
		{
			// An unmapped type throws KeyNotFoundException here, outside the try block, so it
			// reaches the caller instead of being logged.
			Type page_type = GetPageTypeForViewModel(view_model_type);
			if (null == page_type)
			{
				throw new Exception(string.Format("Mapping type for {0} is not a page", view_model_type));
			}

			try
			{
				// Needs a public parameterless constructor; if the mapped type is not a Page, the
				// cast yields null.
				Page page = Activator.CreateInstance(page_type) as Page;

				BaseViewModel view_model = Resolve(view_model_type) as BaseViewModel;
				if (null == view_model)
				{
					// Thrown inside the try, so the catch below logs it and the method returns
					// null.
					throw new Exception(string.Format("CreateAndBindPage() for {0} is null", view_model));
				}

				view_model.SetViewPage(page);
				page.BindingContext = view_model;         //페이지는 Base.Page를 상속받아 쓰자. ViewModel을 BindingContext로 세팅하고 있다.



				return page;
			}
			catch (Exception e)
			{
				LRLog.Format("AppFactory CreateAndBindPage Error: {0}", e.Message);

				return null;
			}
		}

		// @Desc : UI 페이지에 뷰모델 바인딩 및 뷰모델 초기화
		public bool ResolveAndBindPage<TViewModel>(Page view_object, object parameter = null)
		{
			// @Note : 현재 페이지가 없는 경우라면 팝업 실패이므로 종료
			if (null == view_object)
				return false;


			// @Note : 해당 뷰에 지정된 뷰모델 인스턴스를 가져온다
			BaseViewModel bind_viewmodel = Resolve(typeof(TViewModel)) as BaseViewModel;
			if (null == bind_viewmodel)
			{
				throw new Exception(string.Format("BindPage() for {0} is null", bind_viewmodel));
			}

			bind_viewmodel.SetViewPage(view_object);

			view_object.BindingContext = bind_viewmodel;
			// The task is not awaited: the method returns true before initialization finishes, and
			// nothing here observes its exceptions.
			_ = bind_viewmodel.InitializeAsync(parameter);

			return true;
		}

		// @Desc : 페이지 종류 반환
		public PageViewType GetPageViewType(Page view_object)
		{
			if (null == view_object || false == _dic_page_view_type.TryGetValue(view_object.GetType(), out PageViewType view_type))
				return PageViewType.NONE;

			return view_type;
        }

		/// <summary>
		/// The map is filled only by RegisterView, so a type that was never registered ends in the
		/// exception below.
		/// </summary>
		protected Type GetPageTypeForViewModel(Type view_model_type)
		{
			if (!_dic_view_model_mapping.ContainsKey(view_model_type))
			{
				throw new KeyNotFoundException(string.Format("No map for ${0} was found on view model mapping", view_model_type));
			}

			return _dic_view_model_mapping[view_model_type];
		}


		#region Private Method
		// @Desc : DI Container 등록
		bool Register()
		{
			if (null == _container_builder)
			{
				_container_builder = new ContainerBuilder();
			}

			if (false == RegisterViewModel())
			{
				return false;
			}

			// Registrations made on the builder after this call are not in the container, so every
			// RegisterView must run first.
			_container = _container_builder.Build();

			return true;
		}

		// @Desc : 각 페이지별 뷰모델 등록
		bool RegisterViewModel()
		{
			if (null == _container_builder)
				return false;


			// @Desc : 탭 페이지 뷰모델 등록
			RegisterView<MainViewModel, MainView>(PageViewType.TABBED_PAGE);

			// @Desc : 하단 탭 페이지 뷰모델 등록
			RegisterView<HomeViewModel, HomeView>(PageViewType.NAVIGATION);
			RegisterView<SearchViewModel, SearchView>(PageViewType.NAVIGATION);
			RegisterView<FavoritesViewModel, FavoritesView>(PageViewType.NAVIGATION);

			// @Desc : 일반 페이지
			RegisterView<TimerViewModel, TimerView>(PageViewType.MODAL);
			RegisterView<SettingsViewModel, SettingsView>(PageViewType.MODAL);
			RegisterView<BarcodeScanViewModel, BarcodeScanView>(PageViewType.MODAL);
			
			// @Desc : 팝업 페이지
			RegisterView<PopupMSGViewModel, PopupMSGView>(PageViewType.POP_UP_NAVIGATION);
			RegisterView<PopupImageViewModel, PopupImageView>(PageViewType.POP_UP_NAVIGATION);

			return true;
		}




		#endregion


	}
}
