/*
 * Advances a looping frame counter: every 0.05 seconds, Update moves _index one step through 0 to
 * _spriteCount - 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IntroducePanel : MonoBehaviour
{
    private float _timer ;

    private float _frame = 0.05f;

    private int _index;

    private List<Sprite> _sprites = new List<Sprite>();

    private int _spriteCount = 8;

    private Transform _anim;

    private Image _bookChild;

    private Image _scan;

    private Transform _tip;


    void Update()
    {
        _timer += Time.deltaTime;
        if (_timer >= _frame)
        {
            // With _spriteCount at 8, index 7 wraps to 0 rather than reaching 8.
            _index = _index + 1 >= _spriteCount ? 0 : _index + 1;
            _timer = 0;
        }
    }

    private void openEye()
    {
      
    }

    private void closeEye()
    {

    }

}
