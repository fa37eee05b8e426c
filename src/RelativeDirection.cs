/// <summary>
/// Eight relative directions, numbered 0 to 7 in hex.
/// </summary>
public enum RelativeDirection {
	FORWARD			= 0x00,
	BACKWARD		= 0x01,
	LEFT			= 0x02,
	RIGHT			= 0x03,
	FORWARD_LEFT	= 0x04,
	FORWARD_RIGHT	= 0x05,
	BACKWARD_LEFT	= 0x06,
	BACKWARD_RIGHT	= 0x07
}

;
