/*
 * Shows a star rating: setting Stars colors the first Stars sprites cyan and the rest grey; e.g.
 * Stars = 2 with three sprites lights sprites 0 and 1.
 */
using UnityEngine;

public class StarGiver : MonoBehaviour
{
    private int _stars = 3;
    [SerializeField]
    private UISprite[] _starSprites;

    private readonly Color _spriteStarOn = Color.cyan;
    private readonly Color _spriteStarOff = Color.grey;

    public int Stars
    {
        get { return _stars; }
        set
        {
            _stars = value;
            for (int i = 0; i < _starSprites.Length; i++)
            {
                _starSprites[i].color = _stars > i ? _spriteStarOn : _spriteStarOff;
            }
        }
    }
}
