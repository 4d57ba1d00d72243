/*
 * Builds one floor of the game: a ring of targets laid out round the centre of the targets
 * transform, plus an outer ring on the last floor. It also handles what happens when targets are
 * cracked. Start reads level design data and remote values to choose how many targets must be hit
 * and which kind goes in each slot. Each spawned target is named by its 1-based slot number, and
 * GetCrackTargets parses that name back to decide which targets a hit removes, so the two methods
 * must agree on it. ShakeSelf and PlayExplosionAnim give visual and physical feedback when called
 * from elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Platform : MonoBehaviour
{
    /// <summary>
    /// Zero-based: the remote keys and the last-floor test in Start add 1 to it.
    /// </summary>
    public int platID;
    public GameObject center;
    public GameObject plane;
    public Transform targets;
    public Transform outTargets;
    public AudioClip explosionAudio;

    [Tooltip("打中靶子数")]
    [SerializeField]
    public int hitTargetCount;
    [Tooltip("需要打中的总靶子数")]
    [SerializeField]
    public int totalTargetCount;
    [Tooltip("障碍数")]
    [SerializeField]
    int obstacleCount;
    [Tooltip("障碍序列")]
    [SerializeField]
    string obstacleId;
    [Tooltip("靶子序列")]
    [SerializeField]
    string targetSort;

    Vector3 centerPos;
    float angle;
    public List<GameObject> targetsList;

    void Start()
    {
        // Captured before spawning because LayoutTarget places every target relative to this
        // point.
        centerPos = targets.transform.position;
        SpawnTarget();
        // Only the last floor gets the outer ring; with 5 floors, platID 4 gives 4 + 1 == 5.
        if (platID + 1 == Levels.Manager.totalFloors) SpawnOutTarget();
    }

    //生成靶子
    void SpawnTarget()
    {
        //获取靶子总数
        totalTargetCount = GetTargetCount();
        // One entry is read per slot, so the list must hold at least targetMaxCount entries. A
        // slot whose entry is neither "0" nor "2" stays empty and leaves a gap in the numbering.
        List<string> _sort = GetTargetSort();
        for (int i = 1; i <= Levels.Data.targetMaxCount; i++)
        {
            GameObject _target = null;
            string type = _sort[i - 1];
            if (type == "0")
            {
                _target = Instantiate(Resources.Load("Prefabs/Target") as GameObject);
            }
            else if (type == "2")
            {
                _target = Instantiate(Resources.Load("Prefabs/Lightning") as GameObject);
            }
            if (_target)
            {
                // SetParent keeps world scale by default and so rewrites localScale; putting the
                // prefab's own local scale back makes the target scale with its parent instead.
                Vector3 _scale = _target.transform.localScale;
                _target.transform.SetParent(targets.transform);
                _target.transform.localScale = _scale;
                // The name is the 1-based slot, which GetCrackTargets reads back with int.Parse to
                // find neighbours.
                _target.name = i.ToString();
                targetsList.Add(_target);
                LayoutTarget(i - 1, _target, Levels.Data.radius);
            }
        }
    }
    public int GetTargetCount()
    {
        int _levelId = Levels.Manager.curLevel;
        int _platId = platID + 1;
        LevelDesignRowData _rowData = Levels.Data.GetLevelDesign(_levelId, platID);
        int _target = _rowData.Target;
        //AB测试
        string _abtest = ZensaroSauce.GetCommandCenterValueAsString("ab_target_"+ _levelId + "_"+ _platId , _target.ToString());
        int _targetCount = int.Parse(_abtest);
        // The int overload of Random.Range excludes its upper bound, so this adds 0 or 1: a design
        // value of 12 gives 12 or 13 targets.
        int _random = UnityEngine.Random.Range(0, 2);
        _targetCount += _random;
        return _targetCount;
    }

    List<string> GetTargetSort()
    {
        List<string> _sortList = new List<string>();
        int _obId = GetObstacleType();
        TargetDesignRowData _targetDesign = Levels.Data.GetTargetDesign(_obId);
        if (_targetDesign.IdList.Length > 0)
        {
            // One id string is chosen at random from the design row, and each of its characters
            // becomes one slot type, so "0020" gives target, target, lightning, target. An empty
            // row or an empty string gives an empty list.
            int _random = UnityEngine.Random.Range(0, _targetDesign.IdList.Length);
            string _sorts = _targetDesign.IdList[_random];
            if (_sorts != string.Empty)
            {
                targetSort = _sorts;
                for (int i = 0; i < _sorts.Length; i++)
                {
                    string _temp = _sorts[i].ToString();
                    _sortList.Add(_temp);
                }
            }
        }
        return _sortList;
    }

    int GetObstacleType()
    {
        int _levelId = Levels.Manager.curLevel;
        int _platId = platID + 1;
        LevelDesignRowData _rowData = Levels.Data.GetLevelDesign(_levelId, platID);
        int _ob = _rowData.ObstacleType;
        //AB测试
        string _abtest = ZensaroSauce.GetCommandCenterValueAsString("ab_obstacle_" + _levelId + "_" + _platId, _ob.ToString());
        return int.Parse(_abtest);
    }
    void LayoutTarget(int i, GameObject _obj, float _radius)
    {
        // Slots are spaced by averageAngle degrees, which are turned into radians with 3.14/180;
        // with averageAngle 12, slot 3 sits at 36 degrees. Points lie on a flat circle at the
        // centre's height, and LookAt turns each object to face the centre.
        angle = Levels.Data.averageAngle * i;
        float _x = centerPos.x + _radius * Mathf.Cos(angle * 3.14f / 180);
        float _z = centerPos.z + _radius * Mathf.Sin(angle * 3.14f / 180);
        _obj.transform.position = new Vector3(_x, centerPos.y, _z);
        _obj.transform.LookAt(targets.transform);
    }

    void SpawnOutTarget()
    {
        for (int i = 1; i <= Levels.Data.targetMaxCount; i++)
        {
            GameObject _target = Instantiate(Resources.Load("Prefabs/OutTarget") as GameObject);
            Vector3 _scale = _target.transform.localScale;
            _target.transform.SetParent(outTargets.transform);
            _target.transform.localScale = _scale;
            LayoutTarget(i - 1, _target, Levels.Data.outRadius);
        }
    }

    public bool IsAllHit()
    {
        return hitTargetCount == totalTargetCount;
    }

    public IEnumerator ShakeSelf()
    {
        bool _isBack = false;
        Vector3 _fromPos = transform.localPosition;
        // Moves along local z at one unit per second, one step per frame, until it is platMoveDis
        // past the start, then comes back the same way.
        Vector3 _toPos = new Vector3(_fromPos.x, _fromPos.y, _fromPos.z + Levels.Data.platMoveDis);
        while (!_isBack)
        {
            transform.localPosition += Vector3.forward * Time.deltaTime;
            if (transform.localPosition.z >= _toPos.z)
            {
                _isBack = true;
            }
            yield return null;
        }
        bool _isReturn = false;
        while (!_isReturn)
        {
            transform.localPosition -= Vector3.forward * Time.deltaTime;
            if (transform.localPosition.z <= _fromPos.z)
            {
                _isReturn = true;
            }
            yield return null;
        }
        // The last frame's step can overshoot, so the start position is set exactly.
        transform.localPosition = _fromPos;
    }

    public void PlayExplosionAnim()
    {
        GameObject _oldCenter = center;
        // The int Random.Range(1, 4) picks variant 1, 2 or 3 of each prefab.
        int _centerType = UnityEngine.Random.Range(1, 4);
        GameObject _center = Instantiate(Resources.Load("Prefabs/Center" + _centerType.ToString()) as GameObject);
        // As with targets, the prefab's local scale is restored after parenting, and the piece is
        // placed at the platform's origin.
        Vector3 _cenScale = _center.transform.localScale;
        _center.transform.SetParent(this.transform);
        _center.transform.localScale = _cenScale;
        _center.transform.localPosition = Vector3.zero;
        Destroy(_oldCenter);

        GameObject _oldPlane = plane;
        int _planeType = UnityEngine.Random.Range(1, 4);
        GameObject _plane = Instantiate(Resources.Load("Prefabs/Plane" + _planeType.ToString()) as GameObject);
        Vector3 _planeScale = _plane.transform.localScale;
        _plane.transform.SetParent(this.transform);
        _plane.transform.localScale = _planeScale;
        _plane.transform.localPosition = Vector3.zero;
        Destroy(_oldPlane);
        //爆炸
        Vector3 _pos = this.transform.position;
        // Every collider within 10 units that has no Rigidbody is given one and pushed away from
        // the platform with an upward modifier of 0.5. Colliders that already carry a Rigidbody
        // get no force.
        Collider[] _colliders = Physics.OverlapSphere(_pos, 10f);
        foreach (Collider _col in _colliders)
        {
            Rigidbody _rb = _col.GetComponent<Rigidbody>();
            if (!_rb)
            {
                _col.gameObject.AddComponent<Rigidbody>();
                _rb = _col.GetComponent<Rigidbody>();
                _rb.AddExplosionForce(Levels.Data.otherExpForce, _pos, 10f, 0.5f);
            }
        }
        Core.audioManager.PlaySound(explosionAudio);
    }

    public void GetCrackTargets(int curTargetId, bool isBomb)
    {
        // A bomb cracks the hit id and two on each side; otherwise only the hit id. Ids wrap round
        // the 30 slots, so id 1 with a bomb covers 29, 30, 1, 2 and 3.
        int _spread = isBomb ? 2 : 0;
        int _minId = curTargetId - _spread;
        int _maxId = curTargetId + _spread;
        List<int> _crackIds = new List<int>();
        for (int i = _minId; i <= _maxId; i++)
        {
            int _id = i;
            if (i <= 0)
            {
                _id = Levels.Data.targetMaxCount + i;
            }
            else if (i > Levels.Data.targetMaxCount)
            {
                _id = i - Levels.Data.targetMaxCount;
            }
            _crackIds.Add(_id);
        }
        // Walks backwards so that removing an entry does not shift entries still to be visited.
        for (int i = targetsList.Count - 1; i >= 0; i--)
        {
            GameObject _target = targetsList[i];
            int _targetId = int.Parse(_target.name);
            // Picks crack effect variant 1 to 3. Only objects tagged "Target" show it; any other
            // object in range is simply destroyed.
            int _random = UnityEngine.Random.Range(1, 4);
            if (_crackIds.Contains(_targetId))
            {
                if (_target.CompareTag("Target"))
                {
                    Core.GameController.ShowCrackTarget(_random, _target.transform.position, _target.transform.parent);
                }
                targetsList.Remove(_target);
                Destroy(_target);
                // Once hitTargetCount has reached totalTargetCount, the loop stops before the UI,
                // score and floor checks, and no more targets are removed in this call.
                if (hitTargetCount >= totalTargetCount)
                {
                    break;
                }
                Core.UIManager.SetTargetUI();
                Core.UIManager.AddScore();
                // After each removed target, a finished platform starts the next floor, and being
                // on the last floor starts the next level.
                if (Levels.Manager.curPlatform.IsAllHit())
                {
                    Core.GameController.InitNextFloor();
                }
                if (Levels.Manager.curFloor == Levels.Manager.totalFloors)
                {
                    Core.GameController.InitNextLevel();
                }
            }
        }
    }
}
