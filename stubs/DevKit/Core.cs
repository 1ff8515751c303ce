// Stand-in for the framework's core helpers (results, validation, random data, resources and
// message placeholders) that the module calls.
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace SeldeLia.DevKit.Core.Helpers
{
    public class Result
    {
        protected Result(bool isSuccess, string[] errors)
        {
            IsSuccess = isSuccess;
            Errors = errors;
        }

        public bool IsSuccess { get; }
        public bool IsFailure => !IsSuccess;
        public string[] Errors { get; }

        public static Result<T> Success<T>(T value) => new(value, true, []);

        public static Result<T> Failure<T>(params string[] errors) => new(default!, false, errors);
    }

    public class Result<T> : Result
    {
        internal Result(T value, bool isSuccess, string[] errors) : base(isSuccess, errors)
        {
            Value = value;
        }

        public T Value { get; }
    }

    public record CommandResult(string Message, string EntityId)
    {
        public static CommandResult Create(string message, string entityId) => new(message, entityId);
    }

    public record QueryOptions(bool AsNoTracking, string[]? Includes);

    public enum SortOrder
    {
        Ascending = 0,
        Descending = 1
    }

    public static class RandomDataGenerator
    {
        private const string LETTERS_AND_DIGITS = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";

        public static string GetRandomNumber(int length) =>
            string.Concat(Enumerable.Range(0, length).Select(_ => RandomNumberGenerator.GetInt32(10)));

        public static string GetRandomString(int length) =>
            RandomNumberGenerator.GetString(LETTERS_AND_DIGITS, length);
    }

    public static partial class InputValidator
    {
        public static bool IsValidEmail(string email) => EmailPattern().IsMatch(email);

        public static bool IsValidMobile(string mobile) => MobilePattern().IsMatch(mobile);

        [GeneratedRegex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$")]
        private static partial Regex EmailPattern();

        [GeneratedRegex(@"^\+?[0-9]{10,15}$")]
        private static partial Regex MobilePattern();
    }
}

namespace SeldeLia.DevKit.Core.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmptyOrWhiteSpace(this string? value) => string.IsNullOrWhiteSpace(value);
    }
}

namespace SeldeLia.DevKit.Core.Attributes
{
    /// <summary>Marks a property whose value must stay out of logs.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DoNotLogAttribute : Attribute;

    [AttributeUsage(AttributeTargets.Property)]
    public class ValidateEmailAttribute : ValidationAttribute
    {
        public override bool IsValid(object? value) =>
            value is null || value is string email && Helpers.InputValidator.IsValidEmail(email);
    }
}

namespace SeldeLia.DevKit.Core.Resources
{
    public static class CoreResource
    {
        public static string Required => "{0} is required.";
        public static string Invalid => "{0} is not valid.";
        public static string ALready_Exists => "{0} already exists.";
        public static string Not_Found => "{0} '{1}' was not found.";
    }
}

namespace SeldeLia.DevKit.Core.Exceptions
{
    /// <summary>A value formatted into a domain message: a resource text or plain text.</summary>
    public class MessagePlaceholder
    {
        private MessagePlaceholder(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public static MessagePlaceholder CreateResource(string resourceText, Type resourceType) => new(resourceText);

        public static MessagePlaceholder CreatePlainText(string text) => new(text);
    }
}
