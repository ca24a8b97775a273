/*
 * Builds a structured-log message template and its argument list side by side. Each placeholder in
 * the template is filled by the value at the same position. Every Append adds a fragment and its
 * values and returns the builder, so calls chain. Nothing counts placeholders, so callers must
 * keep fragments and values in step.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Mivatra.Logging.Serilog
{
    public class LogMessageBuilder
	{
		#region Fields

		private readonly StringBuilder templateBuilder;

		private readonly List<Object> values;

		#endregion Fields

		#region Constructors

		public LogMessageBuilder()
		{
			templateBuilder = new StringBuilder();
			values = new List<Object>();
			// Values wraps the live list, so it reflects later appends.
			Values = values.AsReadOnly();
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The template string is rebuilt on every read.
		/// </summary>
		public String Template => templateBuilder.ToString();

		public IReadOnlyList<Object> Values { get; }

		#endregion Properties

		#region Methods

		public LogMessageBuilder Append(String fragment)
		{
			templateBuilder.Append(fragment);
			return this;
		}

		/// <summary>
		/// Calling Append("Fan {Designation}", "F1") and then Append(" at {Location}", "L2") gives
		/// the template "Fan {Designation} at {Location}" and the values ["F1", "L2"].
		/// </summary>
		public LogMessageBuilder Append<T>(String fragmentTemplate, T value)
		{
			templateBuilder.Append(fragmentTemplate);
			values.Add(value);
			return this;
		}

		public LogMessageBuilder Append<T1, T2>(String fragmentTemplate, T1 value1, T2 value2)
		{
			templateBuilder.Append(fragmentTemplate);
			values.Add(value1);
			values.Add(value2);
			return this;
		}

		public LogMessageBuilder Append<T1, T2, T3>(String fragmentTemplate, T1 value1, T2 value2, T3 value3)
		{
			templateBuilder.Append(fragmentTemplate);
			values.Add(value1);
			values.Add(value2);
			values.Add(value3);
			return this;
		}

		public LogMessageBuilder Append(String fragmentTemplate, params Object[] values)
		{
            // The null check runs before anything is appended, so a failed call leaves template
            // and values unchanged.
            _ = values ?? throw new ArgumentNullException(nameof(values));

			templateBuilder.Append(fragmentTemplate);
			// The field needs this. because the params parameter shadows it.
			this.values.AddRange(values);
			return this;
		}

		#endregion Methods
	}
}
