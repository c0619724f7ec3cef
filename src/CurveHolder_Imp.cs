/*
 * Declares a subclass of CurveHolder with no members of its own.
 */
using UnityEngine;

public class CurveHolder_Imp : CurveHolder {
}
