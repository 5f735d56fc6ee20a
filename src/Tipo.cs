/*
 * Two request kinds, Get and Post, numbered from one.
 */
using UnityEngine;

public enum Tipo {Get = 1, Post = 2}
