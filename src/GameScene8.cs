/*
 * In stage 8, picking up the shinai lets the player box be touched. Putting it down blocks input,
 * shows the holder and plays the attack half a second later. When the attack ends, the girl sprite
 * changes to its losing image and the monster appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScene8 : GameScene
{
    [SerializeField]
    private PlayerBox playerBox;
    [SerializeField]
    private MonsterBox monsterBox;
    [SerializeField]
    private Animator shinaiAnimator;
    [SerializeField]
    private Sprite girlLoseImage;

    public void OnGetShinai()
    {
        playerBox.CanTouch = true;
    }

    public void OnPutShinai()
    {
        FadeManager.Instance.ShowTouchGurad();
        shinaiAnimator.transform.parent.gameObject.SetActive(true);
        Invoke("PlayShinaiAttack", 0.5f);
    }

    private void PlayShinaiAttack()
    {
        shinaiAnimator.Play("Attack");
    }

    public void OnFinishedShinaiAttack()
    {
        shinaiAnimator.transform.parent.GetComponent<Image>().sprite = girlLoseImage;
        monsterBox.AppearMonster();
    }
}
