/*
 * Supplies LINQ-like helpers for List, HashSet and arrays, each built from a plain loop over the
 * source. Where and Select return a new collection and leave the source unchanged. The
 * FirstOrDefault variants return the first element, or the first one that passes the predicate,
 * and otherwise fall back to the type's default.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace MyLINQ {
	public static class ListLinq {
		public static TSource FirstOrDefault<TSource>(this List<TSource> source, Func<TSource, bool> func) {
			foreach (var e in source) {
				if (func(e)) {
					return e;
				}
			}

			// With no match the result is default: null for reference types, 0 for int.
			return default(TSource);
		}

		public static TSource FirstOrDefault<TSource>(this List<TSource> source) {
			return source.Count > 0 ? source[0] : default(TSource);
		}

		public static List<TSource> Where<TSource>(this List<TSource> source, Func<TSource, bool> func) {
			var newList = new List<TSource>();
			foreach (var e in source) {
				if (func(e)) {
					newList.Add(e);
				}
			}

			return newList;
		}

		public static List<TResult> Select<TSource, TResult>(this List<TSource> source, Func<TSource, TResult> func) {
			var newList = new List<TResult>();
			foreach (var e in source) {
				newList.Add(func(e));
			}

			return newList;
		}

		/// <summary>
		/// Counts by walking every element, so the result equals Count.
		/// </summary>
		public static long LongCount<TSource>(this List<TSource> source) {
			long count = 0;
			foreach (var e in source) {
				count++;
			}

			return count;
		}
	}

	public static class HashSetLinq {
		/// <summary>
		/// Equal results collapse in the set, so the output can be smaller than the source: {1,2,3}
		/// with x =&gt; x % 2 gives {1,0}.
		/// </summary>
		public static HashSet<TResult> Select<TSource, TResult>(this HashSet<TSource> source, Func<TSource, TResult> func) {
			var newList = new HashSet<TResult>();
			foreach (var e in source) {
				newList.Add(func(e));
			}

			return newList;
		}
	}

	public static class ArrayLinq {
		/// <summary>
		/// The output array always has the source's length, with one result per index.
		/// </summary>
		public static TResult[] Select<TSource, TResult>(this TSource[] source, Func<TSource, TResult> func) {
			var list = new TResult[source.Length];
			for (int i = 0; i < source.Length; i++) {
				list[i] = func(source[i]);
			}

			return list;
		}

		public static TSource FirstOrDefault<TSource>(this TSource[] source, Func<TSource, bool> func) {
			foreach (var e in source) {
				if (func(e)) {
					return e;
				}
			}

			return default(TSource);
		}

		public static TSource FirstOrDefault<TSource>(this TSource[] source) {
			return source.Length > 0 ? source[0] : default(TSource);
		}

		/// <summary>
		/// This method lacks the this modifier, so it is called as ArrayLinq.Where(array,
		/// predicate) rather than as an extension.
		/// </summary>
		public static TSource[] Where<TSource>(TSource[] source, Func<TSource, bool> func) {
			var newList = new TSource[0];
			foreach (var e in source) {
				if (func(e)) {
					// Each match copies all earlier matches into an array one element longer, so
					// three matches allocate arrays of length 1, 2 and 3.
					var tmpArray = new TSource[newList.Length + 1];
					for (int i = 0; i < newList.Length; i++) {
						tmpArray[i] = newList[i];
					}

					tmpArray[newList.Length] = e;
					newList = tmpArray;
				}
			}

			return newList;
		}
		
	}
}
