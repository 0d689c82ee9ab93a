/*
 * Five named modes, valued 0 for main through 4 for options.
 */
using UnityEngine;

public enum viewMode
{
    main,
    saves,
    desc,
    allDone,
    options
};
