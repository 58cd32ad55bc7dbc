using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Level
{
    /// <summary>
    /// A piece whose name contains this marker is never pooled or destroyed. It only logs an error
    /// when a level leaves it unused.
    /// </summary>
    public const string DEF_SINGLETON = "[S]";

    public string Name;
    public List<MapFactoryPieceCache> MapPieces;
    /// <summary>
    /// Inactive pieces from earlier loads of this level are kept here so later loads reuse them
    /// instead of instantiating.
    /// </summary>
    private readonly List<MapFactoryPiece> _pooled;

    public Level(string levelName = "Unnamed")
    {
        Name = levelName;
        _pooled = new List<MapFactoryPiece>();
    }

    public override string ToString()
    {
        return Name;
    }

    /// <summary>
    /// Saved pieces are matched to scene pieces by exact GameObject name. With duplicate names,
    /// only the first match is moved.
    /// </summary>
    public void Load(MapFactoryData mapFactory)
    {
        if (MapPieces == null)
        {
            // In edit mode, a missing list skips the load instead of throwing.
            if (Application.isPlaying)
            {
                // We prefer to not let this happen, so we crash
                throw new Exception("Map Pieces not initialized!");
            }
            else
            {
                return;
            }
        }
        
        // Find every single map piece
        List<MapFactoryPiece> worldPieces = GameObject.FindObjectsOfType<MapFactoryPiece>().ToList();

        // We need to include pooled items too in the search
        if (_pooled != null && _pooled.Count > 0)
        {
            // FindObjectsOfType skips inactive objects, so disabled pooled pieces are added here
            // to be found again.
            worldPieces.AddRange(_pooled);
            // Those still unused are pooled again below.
            _pooled.Clear();
        }
        
        // Now create pool data for each piece
        foreach (MapFactoryPieceCache mapPiece in MapPieces)
        {
            MapFactoryPiece pieceInScene = worldPieces.FirstOrDefault(mfp => mfp.name == mapPiece.Name);

            Transform t;

            // Create the piece?
            if (pieceInScene == null)
            {
                GameObject prefabPiece = mapFactory.MapPrefabs.FirstOrDefault(go => go.name == mapPiece.Name);

                if (prefabPiece == null)
                {
                    throw new Exception("The map factory MUST supply a prefab to use for each piece. Piece " + mapPiece.Name + " not found!");
                }

                // Ext.Instantiate strips "(Clone)", so the new piece's name matches the saved name
                // on later loads.
                t = Ext.Instantiate(prefabPiece).transform;
            }
            else // Use the existing piece - but remove it from a potential list that should go in the DEAD pool!
            {
                t = pieceInScene.transform;
                // A pooled piece was disabled, so it is switched back on.
                pieceInScene.gameObject.SetActive(true);

                // After this, worldPieces holds only the pieces this level does not use.
                worldPieces.Remove(pieceInScene.GetComponent<MapFactoryPiece>());
            }

            // Handle positioning
            t.localPosition = mapPiece.LocalPos;
            t.localEulerAngles = mapPiece.LocalEuler;
            t.localScale = mapPiece.LocalScale;
        }

        // Finally deal with pooling or destroying pieces not found in the save
        foreach (MapFactoryPiece piece in worldPieces)
        {
            if (piece.name.Contains(DEF_SINGLETON))
            {
                Debug.LogError("Level: " + Name + " needs to use " + piece.name + " as it as marked as singleton!");
            }
            else if (Application.isPlaying)
            {
                // In play mode, unused pieces are disabled and pooled rather than destroyed.
                piece.gameObject.SetActive(false);

                if (_pooled != null)
                {
                    _pooled.Add(piece);
                }
            }   
            else if (piece.gameObject != null)
            {
                // In edit mode, unused pieces are destroyed at once.
                GameObject.DestroyImmediate(piece.gameObject);
            }
        }
        
        worldPieces.Clear();
    }
}
