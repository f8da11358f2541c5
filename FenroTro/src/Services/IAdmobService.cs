using Xamarin.Forms;
using System.Threading.Tasks;

namespace FenroTro.Services
{
    /// <summary>
    /// AdMOB Service Interface
    /// 광고 서비스 인터페이스
    /// ※자세한 내용은 PPT(AdMOB).pptx 참조 ※
    /// </summary>

    /// <summary>
    /// AdMOB Service를 위한 인터페이스
    /// </summary>
    public interface IAdmobService
    {
        /// <summary>
        /// 전면 광고 로딩 (띄우기 전 로딩하는 함수)
        /// </summary>
        Task ReadyInterstitialAd();

        /// <summary>
        /// 전면 광고 띄우기
        /// </summary>
        Task DisplayInterstitialAd();
        
        /// <summary>
        /// 보상형 동영상 광고 로딩 (띄우기 전 로딩하는 함수)
        /// </summary>
        /// <remarks>
        /// ※광고 실제 로딩은 서버에서 하기때문에 Display 버튼 클릭 후 1~2초 정도 딜레이가 있을 수 있음
        /// </remarks>
        Task ReadyRewardedAd();

        /// <summary>
        /// 보상형 동영상 광고 띄우기
        /// </summary>
        Task DisplayRewardedAd();

        /// <summary>
        /// 광고 로딩 완료 체크
        /// </summary>
        bool IsReadyRewardedAd();
    }
}
