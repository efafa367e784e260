using System;
using System.Linq.Expressions;

namespace System.Linq.Expressions
{
    /// <summary>
    /// Provides a set of extension methods for <see cref="System.Linq.Expressions"/>namespace.
    /// </summary>
    public static class ExpressionExtensions
    {
        /// <summary>
        /// Gets property name.
        /// </summary>
        /// <typeparam name="T">Property type value.</typeparam>
        /// <param name="exp">Expression that returns property value(e.g. o => o.PropertyName).</param>
        /// <returns>Property name if exp is not null.</returns>
        [Obsolete]
        public static string GetPropertyName<T>(this Expression<Func<T>> exp)
        {
            // A null expression gives null. A body that is not a member access throws
            // InvalidCastException. Fields work too, for example () => obj.Name gives "Name".
            if (exp == null) { return null; }
            var memberExpression = (MemberExpression)exp.Body;
            return memberExpression.Member.Name;
        }

        /// <summary>
        /// Gets property name.
        /// </summary>
        /// <typeparam name="TObject">Object type.</typeparam>
        /// <typeparam name="TResult">Result type.</typeparam>
        /// <param name="exp">Expression that returns property value(e.g. x => x.PropertyName).</param>
        /// <returns>A string that is expression property name.</returns>
        [Obsolete]
        public static string GetPropertyName<TObject, TResult>(Expression<Func<TObject, TResult>> exp)
        {
            // This overload has no this parameter, so it must be called as a static method rather
            // than as an extension.
            if (exp == null) { return null; }
            var memberExpression = (MemberExpression)exp.Body;
            return memberExpression.Member.Name;
        }

        /// <summary>
        /// Gets property name.
        /// </summary>
        /// <typeparam name="TObject">Object type.</typeparam>
        /// <param name="exp">lambda expression</param>
        /// <returns>string</returns>
        [Obsolete]
        public static string GetPropertyName<TObject>(Expression<Func<TObject, object>> exp)
        {
            if (exp == null) { return null; }

            // A value-typed member returned as object is wrapped in a Convert node, for example x
            // => x.Count becomes Convert(x.Count). The member access is read from its operand.
            if (exp.Body is UnaryExpression unaryExpression)
            {
                var memberExpression = (MemberExpression)unaryExpression.Operand;
                return memberExpression.Member.Name;
            }

            var expression = (MemberExpression)exp.Body;
            return expression.Member.Name;
        }
    }
}
