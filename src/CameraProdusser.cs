/*
 * Drives a camera rig from inspector values, in play mode and in edit mode. Height moves a "hight"
 * node, pitch and yaw turn a "rotatorXY" node, and distance and field of view are set on the
 * camera. With create_structure set on the camera, it builds that hierarchy, moves itself to a new
 * root object and removes itself from the camera. Each frame it applies only the values that
 * differ from their hidden _last copies. Presets snapshot the values plus the root position:
 * _newPreset stores one, and a preset's use_this flag loads it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


[ExecuteInEditMode]
public class CameraProdusser : MonoBehaviour
{
  /// <summary>
  /// Rig references shared between the old and new component when the structure is built.
  /// </summary>
  [System.Serializable]
  public class MyPrefs
  {
    public Transform _h_tr;
    public Transform _rot_tr;
    public Camera _cam;
    public Transform _cam_tr;
    public bool create_structure;
  }
  /// <summary>
  /// Every value has a hidden _last shadow, and Update writes the value to the rig only when the
  /// two differ, so unchanged values cost nothing per frame.
  /// </summary>
  [System.Serializable]
  public class CamProdPref
  {
    public float _height;
    [HideInInspector]
    public float _height_last;
    public float _rot_around;
    [HideInInspector]
    public float _rot_around_last;
    [Range(-90, 90)]
    public float _angle;
    [HideInInspector]
    public float _angle_last;
    public float _distance;
    [HideInInspector]
    public float _distance_last;
    [Range(1, 180)]
    public float _cam_fov = 60;
    [HideInInspector]
    public float _cam_fov_last;
  }
  [System.Serializable]
  public class CPPP_container
  {
    public List<CPP_Preset> _presets;
    /// <summary>
    /// The five values are copied into a fresh CamProdPref, so later inspector edits do not alter
    /// the saved preset; the copy's _last fields keep their default 0.
    /// </summary>
    public void SetNew(CamProdPref _cppp, Vector3 pos)
    {
      CPP_Preset new_preset = new CPP_Preset();
      new_preset.valuses._angle = _cppp._angle;
      new_preset.valuses._cam_fov = _cppp._cam_fov;
      new_preset.valuses._distance = _cppp._distance;
      new_preset.valuses._height = _cppp._height;
      new_preset.valuses._rot_around = _cppp._rot_around;
      new_preset.father_pos = pos;
      _presets.Add(new_preset);
    }
  }
  [System.Serializable]
  public class CPP_Preset
  {
    public string name;
    public Vector3 father_pos;
    public CamProdPref valuses = new CamProdPref();
    public bool use_this;
  }
  public bool _active;
  public MyPrefs _my_prefs;
  public CamProdPref _cameraPropertys;
  public CPPP_container presets;
  [Space(20)]
  public bool _newPreset;
  // Use this for initialization
  void Start()
  {
  }

  // Update is called once per frame
  void Update()

  {
    // _newPreset works as a one-shot inspector button; it is cleared once the preset is saved.
    if (_newPreset == true)
    {
      presets.SetNew(_cameraPropertys, transform.position);
      _newPreset = false;
    }


    if (_my_prefs.create_structure == true)
    {
      _my_prefs._cam = GetComponent<Camera>();
      _my_prefs._cam_tr = this.transform;

      // The root starts at the camera's current position with no rotation, so building the rig
      // does not move the view.
      GameObject main = new GameObject("CameraProdusser");
      main.transform.position = _my_prefs._cam_tr.position;
      main.transform.localEulerAngles = Vector3.zero;

      var h_go = new GameObject("hight");
      h_go.transform.SetParent(main.transform);
      h_go.transform.localPosition = Vector3.zero;
      h_go.transform.localEulerAngles = Vector3.zero;
      _my_prefs._h_tr = h_go.transform;

      var rot_go = new GameObject("rotatorXY");
      rot_go.transform.SetParent(_my_prefs._h_tr);
      rot_go.transform.localPosition = Vector3.zero;
      rot_go.transform.localEulerAngles = Vector3.zero;
      _my_prefs._rot_tr = rot_go.transform;

      // The camera's local transform is zeroed under the rotator; from here on it carries only the
      // distance offset.
      _my_prefs._cam_tr.SetParent(_my_prefs._rot_tr);
      _my_prefs._cam_tr.localPosition = Vector3.zero;
      _my_prefs._cam_tr.localEulerAngles = Vector3.zero;

      // The new component receives the same object references, not copies. _my_prefs is therefore
      // shared, and clearing create_structure afterwards also stops the new component from
      // building again. DestroyImmediate is used because Destroy is not allowed in edit mode.
      var cam_producer = main.AddComponent<CameraProdusser>();

      cam_producer._my_prefs = _my_prefs;
      cam_producer._cameraPropertys = _cameraPropertys;
      cam_producer.presets = presets;
      cam_producer._active = true;
      DestroyImmediate(this);
      _my_prefs.create_structure = false;
    }

    if (_active == true)
    {
      if (_cameraPropertys._height_last != _cameraPropertys._height)
      {
        // Height is the local Y of the "hight" node, so it lifts the pivot that the camera orbits.
        _my_prefs._h_tr.localPosition = new Vector3(0, _cameraPropertys._height, 0);
        _cameraPropertys._height_last = _cameraPropertys._height;
      }


      if (_cameraPropertys._rot_around_last != _cameraPropertys._rot_around)
      {
        // Yaw is written to Y while the current X pitch is kept, so the yaw and pitch checks do
        // not overwrite each other.
        _my_prefs._rot_tr.localEulerAngles = new Vector3(_my_prefs._rot_tr.localEulerAngles.x, _cameraPropertys._rot_around, 0);
        _cameraPropertys._rot_around_last = _cameraPropertys._rot_around;
      }


      if (_cameraPropertys._angle_last != _cameraPropertys._angle)
      {
        _my_prefs._rot_tr.localEulerAngles = new Vector3(_cameraPropertys._angle, _my_prefs._rot_tr.localEulerAngles.y, 0);
        _cameraPropertys._angle_last = _cameraPropertys._angle;
      }


      if (_cameraPropertys._distance_last != _cameraPropertys._distance)
      {
        // The camera sits on the rotator's negative local Z; for example, distance 10 puts it at
        // (0, 0, -10), behind the pivot.
        _my_prefs._cam_tr.localPosition = new Vector3(0, 0, -_cameraPropertys._distance);
        _cameraPropertys._distance_last = _cameraPropertys._distance;
      }


      if (_cameraPropertys._cam_fov_last != _cameraPropertys._cam_fov)
      {
        _my_prefs._cam.fieldOfView = _cameraPropertys._cam_fov;
        _cameraPropertys._cam_fov_last = _cameraPropertys._cam_fov;
      }

      // Loading a preset points _cameraPropertys at the preset's own object, so later edits to the
      // camera values also change that stored preset.
      for (int i = 0; i < presets._presets.Count; i++)
      {
        if (presets._presets[i].use_this == true)
        {
          transform.position = presets._presets[i].father_pos;
          _cameraPropertys = presets._presets[i].valuses;
          // Its marks are cleared, since NaN differs from every value, so the next frame applies
          // each of its values.
          _cameraPropertys._height_last = float.NaN;
          _cameraPropertys._rot_around_last = float.NaN;
          _cameraPropertys._angle_last = float.NaN;
          _cameraPropertys._distance_last = float.NaN;
          _cameraPropertys._cam_fov_last = float.NaN;
          presets._presets[i].use_this = false;
        }
      }
    }
  }
}
