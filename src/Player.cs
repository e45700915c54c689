/*
 * The catchable character. A touch while CanCatch is set blocks input, plays the button sound,
 * waits for the scene's clear animation time and switches to the lose sprite. After one more
 * second it reports a clear with this player's kind. A touch while it cannot be caught only fires
 * the miss event.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class Player : UIBehaviour, IPointerDownHandler {
    public enum PlayerKind {
        man, // 妖怪ハンター、ハンター
        woman, // 妖怪タマゴの女
    }

    [SerializeField] private PlayerKind currentPlayerKind;

    [SerializeField] private Sprite loseSprite;

    [SerializeField] private Image playerImage;

    [SerializeField] private bool canCatch = true;

    [SerializeField] private UnityEvent onMissCatchEvent;

    private GameScene scene;

    public bool CanCatch {
        get { return canCatch; }
        set { canCatch = value; }
    }

    protected override void Start() {
        base.Start();

        // The GameScene is looked up on the main camera, so the stage script must sit there.
        scene = Camera.main.GetComponent<GameScene>();
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (canCatch) {
            StartCoroutine(GameClear());
        } else {
            if (onMissCatchEvent != null) {
                onMissCatchEvent.Invoke();
            }
        }
    }

    IEnumerator GameClear() {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(AudioData.AudioName.SeButton);
        yield return new WaitForSeconds(scene.DemonClearAnimation());

        playerImage.sprite = loseSprite;
        yield return new WaitForSeconds(1f);

        scene.GameClear(currentPlayerKind);
    }
}
