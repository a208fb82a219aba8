using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs in the editor too, so the line follows its points while the scene is being edited.
/// </summary>
[ExecuteInEditMode]
public class Liner : MonoBehaviour
{
    Transform posA; //  позиция "А"
    Transform POSB; //  позиция "B"
    public List<Transform> positions_tr; //  позиции точек линии
    LineRenderer lineR; //  ссылка на лайн-рендерер

    /// <summary>
    /// The line is rebuilt only while this is set; otherwise it keeps its last points.
    /// </summary>
    public bool do_do;

    void OnEnable () 
    {
        lineR = GetComponent<LineRenderer> (); // находим лайн-рендерер
    }

    void Update ()
    {
        if (do_do) {
            // точки линии = мировые позиции трансформов из списка
            int count = positions_tr.Count;
            // The point count is set every frame, so adding or removing transforms takes effect at
            // once; an empty list clears the line.
            lineR.positionCount = count;
            for (int i = 0; i < count; i++) {
                lineR.SetPosition (i, positions_tr[i].position);
            }
        }
    }
} // END OF SCRIPT
