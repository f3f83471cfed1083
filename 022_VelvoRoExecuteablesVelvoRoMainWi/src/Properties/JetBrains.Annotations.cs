using System;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.Properties
{
	/// <summary>
	/// Defines the usafeness and importance of implisit using type members
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Indicates that there are references to the marked member from a loosely coupled code
		/// </summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
		/// <summary>
		/// Marked member being used within code - either manually or through reflection
		/// </summary>
		Access = 1,
		/// <summary>
		/// Marked member being assigned within code - either manually or through reflection
		/// </summary>
		Assign = 2,
		/// <summary>
		/// Marked type or types deriving from it are guaranteed to have instances created with a fixed set 
		/// of <see langword="void"/>-parameters constructors. Member is being used within code
		/// </summary>
		InstantiatedWithFixedConstructorSignature = 4,
		/// <summary>
		/// Marked type or types deriving from it are guaranteed to have instances created with an unknown set
		/// of <see langword="void"/>-parameters constructors. Member is being used within code
		/// </summary>
		InstantiatedNoFixedConstructorSignature = 8
	}

	/// <summary>
	/// Determines what is the kind of use in which the attributed member is being used
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// Indicates that the attributed member is being supposed to be productive within code 
		/// only as attributed element itself
		/// </summary>
		Itself = 1,
		/// <summary>
		/// Indicates that the attribured member is being supposed to be productive within code 
		/// only as its members
		/// </summary>
		Members = 2,
		/// <summary>
		/// Indicates that the attributed member is being supposed to be productive either within code 
		/// as attributed element itself and as its members
		/// </summary>
		WithMembers = Itself | Members,
		/// <summary>
		/// Indicates that the attributed member is being supposed to be productive within code 
		/// either as attributed element itself and as its members
		/// </summary>
		Default = Itself
	}

	/// <summary>
	/// Kinds of access to a collection
	/// </summary>
	[Flags]
	public enum CollectionAccessType
	{
		/// <summary>
		/// The collection is not accessed
		/// </summary>
		None = 0,
		/// <summary>
		/// The collection content is read
		/// </summary>
		Read = 1,
		/// <summary>
		/// Existing content of the collection is modified
		/// </summary>
		ModifyExistingContent = 2,
		/// <summary>
		/// The collection content is modified, including added content
		/// </summary>
		UpdatedContent = 6
	}

	/// <summary>
	/// Kinds of assertion conditions
	/// </summary>
	public enum AssertionConditionType
	{
		/// <summary>
		/// Assert-condition for <see langword="true"/> values
		/// </summary>
		IS_TRUE = 0,
		/// <summary>
		/// Assert-condition for <see langword="false"/> values 
		/// </summary>
		IS_FALSE = 1,
		/// <summary>
		/// Assert-condition for <see langword="null"/> values
		/// </summary>
		IS_NULL = 2,
		/// <summary>
		/// Assert-condition for <b>not</b> <see langword="null"/> values
		/// </summary>
		IS_NOT_NULL = 3,
	}
}
