/*
 * Static helpers for building a GameObject that carries a mesh, hashing strings, parsing
 * comma-separated numbers into Unity vectors and rects, and scaling positions and sizes by the
 * per-axis factors on Game.m_pInstance. That instance must exist before any scaling call.
 */
using UnityEngine;
using System;
using System.Globalization;

public class Util
{
    //------------------------------------------
    #region Mesh Functions
    public static void AddMeshSettings(ref GameObject obj, ref Mesh mesh, string meshname)
    {
        //------------------
        mesh.Clear();
        mesh.name = meshname;

        //------------------
        obj = new GameObject(meshname + "_GameObject");
        // The caller's obj reference is replaced by a new GameObject named after the mesh; the
        // object passed in is left as it was.
        MeshFilter pFilter = obj.AddComponent<MeshFilter>();
        pFilter.mesh = mesh; // assiagn our mesh
        obj.AddComponent<MeshRenderer>();
    }
    #endregion
    //------------------------------------------
    #region Data Input/Output Functions
    public static void Hash(string _text, ref long _hash)
    {
        for (int i = 0; i < _text.Length; i++)
        {
            // Multiplies by 33, then XORs each character into the caller's seed, so several
            // strings can be chained. Starting from 0, "A" (65) gives 65, and "AB" gives (65 * 33)
            // ^ 66 = 2145 ^ 66 = 2083. Overflow wraps silently in the default unchecked context.
            _hash = ((_hash << 5) + _hash) ^ (_text[i]);
        }
    }

    public static Vector2 Parse2(string text)
    {
        // Splits on commas and parses with the invariant culture, so the decimal separator is a
        // dot: "1.5,2" becomes (1.5, 2). Extra fields are ignored, too few throw
        // IndexOutOfRangeException, and non-numbers throw FormatException.
        string[] temp = text.Split(new char[] { ',' });
        return new Vector2(float.Parse(temp[0], CultureInfo.InvariantCulture), float.Parse(temp[1], CultureInfo.InvariantCulture));
    }

    public static Vector3 Parse3(string text)
    {
        string[] temp = text.Split(new char[] { ',' });
        return new Vector3(float.Parse(temp[0], CultureInfo.InvariantCulture), float.Parse(temp[1], CultureInfo.InvariantCulture), float.Parse(temp[2], CultureInfo.InvariantCulture));
    }

    public static Vector4 Parse4(string text)
    {
        string[] temp = text.Split(new char[] { ',' });
        return new Vector4(float.Parse(temp[0], CultureInfo.InvariantCulture), float.Parse(temp[1], CultureInfo.InvariantCulture), float.Parse(temp[2], CultureInfo.InvariantCulture), float.Parse(temp[3], CultureInfo.InvariantCulture));
    }

    public static Rect ParseRect(string text)
    {
        string[] temp = text.Split(new char[] { ',' });
        // Fields are read in the order x, y, width, height.
        return new Rect(float.Parse(temp[0], CultureInfo.InvariantCulture), float.Parse(temp[1], CultureInfo.InvariantCulture), float.Parse(temp[2], CultureInfo.InvariantCulture), float.Parse(temp[3], CultureInfo.InvariantCulture));
    }
    #endregion
    //------------------------------------------
    #region Screen Resolution Calculation
    public static Rect ScreenCalc(Rect rect, enums._ORIGIN _origin)
    {
        Rect result = new Rect(0, 0, 0, 0);
        // Both corner and size are scaled, e.g. factors 2 and 1.5 turn (10, 20, 100, 50) into (20,
        // 30, 200, 75).
        result.Set(
        rect.xMin * Game.m_pInstance.m_fCalcWidth,
        rect.yMin * Game.m_pInstance.m_fCalcHeight,
        rect.width * Game.m_pInstance.m_fCalcWidth,
        rect.height * Game.m_pInstance.m_fCalcHeight);
        return result;
    }

    public static Vector2 ScreenCalc(Vector2 _pos, enums._ORIGIN _origin)
    {
        Vector2 result = new Vector2(_pos.x, _pos.y);

        result.x = result.x * Game.m_pInstance.m_fCalcWidth;
        result.y = result.y * Game.m_pInstance.m_fCalcHeight;

        return result;
    }

    public static Vector2 ReScaleDirectionUsingRelativeScale(Vector2 _direction)
    {
        Vector2 result = new Vector2(_direction.x, _direction.y);

        float scalefactor = 1.0f;
        float tempwidth = Game.m_pInstance.m_fCalcWidth;
        float tempheight = Game.m_pInstance.m_fCalcHeight;

        // Uses the smaller factor on both axes so the direction keeps its proportions; with
        // factors 2 and 1.5, (1, 1) becomes (1.5, 1.5).
        if (tempheight <= tempwidth)
        {
            scalefactor = tempheight;
        }
        else
        {
            scalefactor = tempwidth;
        }

        result.x = result.x * scalefactor;
        result.y = result.y * scalefactor;

        return result;
    }
    #endregion
    //------------------------------------------
}
