/*
 * Runs scene changes behind a fade: a fade-in covers the screen, the caller's action runs, then a
 * coroutine loads the scene asynchronously, frees unused assets, runs a GC, resets the target
 * frame rate to 60, asks AdMobManager to retry a failed banner and fades back out once a minimum
 * time has passed. The music variant also waits for the BGM to stop before loading. On resume from
 * pause the same cleanup is applied.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CalnoTra
{
    /// <summary>
    /// シーンマネージャ
    /// </summary>
    /// <remarks>
    /// フェードしながらシーンをロードする
    /// </remarks>
    public class SceneManager : SingletonMonoBehaviour<SceneManager>
    {

        #region Scene Change
        /// <summary>
        /// Message:フォーカスがはずれる
        /// </summary>
        /// 
        void OnApplicationPause(bool status)
        {
            if (status)
            {
                Debug.Log("pause!");
            }
            else
            {
                Debug.Log("resume!");
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                Application.targetFrameRate = 60;
            }
        }

        /// <summary>
        /// シーンを読み込む(読み込み中はフェード表示する)
        /// </summary>
        /// <param name="sceneName">Scene name.</param>
        public void LoadSceneWithFade(string sceneName, UnityEngine.Events.UnityAction onFinishedFadeInEvent, float logoShowTime = 0.2f)
        {
            FadeManager.Instance.FadeIn(() =>
            {
                if (onFinishedFadeInEvent != null)
                    onFinishedFadeInEvent();

                // The coroutine starts only after the fade-in has completed, so loading happens
                // while the screen is covered.
                StartCoroutine(LoadSceneWithFadeCor(sceneName, logoShowTime));
            });
        }

        private IEnumerator LoadSceneWithFadeCor(string sceneName, float logoShowTime)
        {
            // startTime is taken before loading, so load time counts toward logoShowTime: with the
            // default 0.2, a 0.5 s load needs no extra wait, while a 0.1 s load waits about 0.1 s
            // more.
            float startTime = Time.time;

            AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
            // WaitUntil polls isDone once per frame.
            yield return new WaitUntil(() => { return async.isDone; });

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            Application.targetFrameRate = 60;

            // Reaching AdMobManager.Instance also creates the ad manager if it does not exist yet.
            AdMobManager.Instance.ReviveBanner();

            // 最低ロゴ表示時間を確保
            yield return new WaitWhile(() => { return Time.time - startTime < logoShowTime; });

            FadeManager.Instance.FadeOut();
        }



      /// <summary>
      /// シーンを読み込む音楽フェードアウトあり
      /// </summary>
        public void LoadSceneWithFadeWaitMusicFadeOut(string sceneName, UnityEngine.Events.UnityAction onFinishedFadeInEvent, float logoShowTime = 0.2f)
        {
            FadeManager.Instance.FadeIn(() =>
            {
                if (onFinishedFadeInEvent != null)
                    onFinishedFadeInEvent();

                StartCoroutine(LoadSceneWithFadeWaitMusicFadeOutCor(sceneName, logoShowTime));
            });
        }

        private IEnumerator LoadSceneWithFadeWaitMusicFadeOutCor(string sceneName, float logoShowTime)
        {
            float startTime = Time.time;


            // The timer is already running, so time spent waiting for the BGM also counts toward
            // logoShowTime. A looping BGM stays marked playing until stopped, so the caller has to
            // stop or fade it, for example in onFinishedFadeInEvent, or this wait never ends.
            yield return new WaitWhile(()=>{return AudioManager.Instance.IsPlayingBgm; });

            AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
            yield return new WaitUntil(() => { return async.isDone; });

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            Application.targetFrameRate = 60;

            AdMobManager.Instance.ReviveBanner();

            // 最低ロゴ表示時間を確保
            yield return new WaitWhile(() => { return Time.time - startTime < logoShowTime; });

            FadeManager.Instance.FadeOut();
        }
        #endregion
    }
}
