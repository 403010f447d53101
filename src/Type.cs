/*
 * Three values naming the rock, paper and scissors kinds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public enum Type
{
    rock,
    paper,
    scissors
}
