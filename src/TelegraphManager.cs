/*
 * Hands out ground projectors for skill markers, reusing an inactive one it created earlier or
 * adding a new child otherwise. A projector becomes reusable once its object is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ground markers for skills. Deactivated projectors are reused.
/// </summary>
public class TelegraphManager : MonoBehaviour
{
    public static TelegraphManager Instance;

    private readonly List<Projector> _projectors = new List<Projector>();

    void Awake()
    {
        Instance = this;
    }

    public Projector CreateProjector(Texture image, Color color, Vector2 size, Vector3 position)
    {
        // Destroyed projectors test false, so they are skipped, though they stay in the list.
        Projector projector = _projectors.Find(p => p && !p.gameObject.activeSelf);
        if (!projector)
        {
            projector = new GameObject("Telegraph").AddComponent<Projector>();
            projector.transform.SetParent(transform);
            _projectors.Add(projector);
        }
        projector.material = new Material { mainTexture = image, color = color };
        projector.orthographicSize = size.y;
        // Height sets orthographicSize and width follows from the aspect ratio: size (4, 2) gives
        // size 2 and aspect 2.
        projector.aspectRatio = size.x / size.y;
        projector.transform.position = position;
        projector.gameObject.SetActive(true);
        return projector;
    }
}
