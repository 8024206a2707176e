/*
 * Declares three enum values, env0 0 through menu 2; without an access modifier the enum is
 * internal to its assembly.
 */
using UnityEngine;

enum SoundsMenu { env0, env1, menu };
