/*
 * Declares Statistics as a plain class with no fields, methods or state.
 */
using UnityEngine;

public class Statistics
{

}
