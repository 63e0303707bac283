/*
 * Wraps the results of dashboard commands and REST API calls in one public response type, with a
 * generic subclass that also carries a value. Internal static factories copy Succeed, Message and
 * Value from the source responses. Equality and hashing use Succeed and Message, plus Value in the
 * subclass.
 */
using System;

namespace BrineFen.UniversalRobots.Common
{
	/// <summary>
	/// Wrap response
	/// </summary>
	public class RobotDashboardResponse
	{
		public bool Succeed { get; set; }
		public string Message { get; set; }

		public override string ToString()
		{
			return Message;
		}

		public override bool Equals(object obj)
		{
			var p = obj as RobotDashboardResponse;
			// The exact runtime type check means a base instance never equals a generic instance,
			// even with the same Succeed and Message.
			if (p == null || GetType() != obj.GetType())
				return false;
			return Succeed == p.Succeed && Message == p.Message;
		}

		public override int GetHashCode()
		{
			unchecked {
				// Unchecked lets the multiply-by-31 combination wrap on overflow, and a null
				// Message adds 0.
				return Succeed.GetHashCode() * 31 + (Message != null ? Message.GetHashCode() : 0);
			}
		}

		internal static RobotDashboardResponse FromDashboardResponse(Dashboard.CommandResponse source)
		{
			return new RobotDashboardResponse()
			{
				Succeed = source.Succeed,
				Message = source.Message
			};
		}

		internal static RobotDashboardResponse<T> FromDashboardResponse<T>(Dashboard.CommandResponse<T> source)
		{
			return new RobotDashboardResponse<T>()
			{
				Succeed = source.Succeed,
				Message = source.Message,
				Value = source.Value
			};
		}

		internal static RobotDashboardResponse FromDashboardResponse(Rest.RestApiResponse source)
		{
			return new RobotDashboardResponse()
			{
				Succeed = source.Succeed,
				Message = source.Message
			};
		}

		internal static RobotDashboardResponse<T> FromDashboardResponse<T>(Rest.RestApiResponse<T> source)
		{
			return new RobotDashboardResponse<T>()
			{
				Succeed = source.Succeed,
				Message = source.Message,
				Value = source.Value
			};
		}
	}

	/// <summary>
	/// Wrap response
	/// </summary>
	public class RobotDashboardResponse<T> : RobotDashboardResponse
	{
		public T Value { get; set; }

		public override string ToString()
		{
			// A failed response, or one with a null Value, shows Message, while a successful
			// response with Value 5 shows "5".
			if (!Succeed)
				return Message;
			if (Value == null)
				return Message;
			return Value.ToString();
		}

		public override bool Equals(object obj)
		{
			var p = obj as RobotDashboardResponse<T>;
			if (p == null)
				return false;
			// The base check adds the exact-type and Succeed and Message comparison before Value
			// is compared with Object.Equals, which also handles null.
			if (!base.Equals(obj))
				return false;
			return Object.Equals(Value, p.Value);
		}

		public override int GetHashCode()
		{
			unchecked {
				return base.GetHashCode() * 31 + (Value != null ? Value.GetHashCode() : 0);
			}
		}
	}
}
