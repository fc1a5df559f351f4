/*
 * Counts breakable blocks as they register and loads the next scene through SceneLoader once
 * destroyed blocks bring the count to zero or below.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level : MonoBehaviour
{
	[SerializeField] int breackableBlocks;
	SceneLoader sceneloader;

	// Start is called before the first frame update
	public void Start()
	{		
		sceneloader = FindObjectOfType<SceneLoader>();
	}

	public void CountBlocks()
	{
		breackableBlocks++;
	}

	public void BlockDestroyed()
	{
		breackableBlocks--;
		if (breackableBlocks <= 0)
			sceneloader.LoadNextScene();
	}

	public string GetLevelName()
    {
		return sceneloader.GetNameScene();
    }
}
