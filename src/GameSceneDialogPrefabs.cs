/*
 * Asset holding five dialog prefab references for game scenes, exposed through read-only
 * properties. The CreateAssetMenu attribute lets an instance be created in the editor, where each
 * prefab is assigned in the Inspector.
 */
using UnityEngine;

[CreateAssetMenu]
public class GameSceneDialogPrefabs : ScriptableObject 
{
    [SerializeField]
	private GameObject gameClearDialogPrefab;
    public GameObject GameClearDialogPrefab { get { return gameClearDialogPrefab; } }

	[SerializeField]
	private GameObject gameOverDialogPrefab;
    public GameObject GameOverDialogPrefab { get { return gameOverDialogPrefab; } }

	[SerializeField]
	private GameObject getItemDialogPrefab;
    public GameObject GetItemDialogPrefab { get { return getItemDialogPrefab; } }

    [SerializeField]
    private GameObject howToDialogPrefab;
    public GameObject GetHowToDialogPrefab { get { return howToDialogPrefab; } }

    [SerializeField]
    private GameObject hintDialogPrefab;
    public GameObject GetHintDialogPrefab { get { return hintDialogPrefab; } }
}
