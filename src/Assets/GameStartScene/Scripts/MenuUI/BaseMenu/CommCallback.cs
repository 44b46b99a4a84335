// The callbacks the menus, the net layer and the running HUD hand around.
public delegate void CommCallback();
public delegate void CommCallbackWithSysObj(object sysObj);
public delegate void CommCallbackWithTwoSysObj(object sysObj, object sysObj2);
public delegate float CommCallbackReturnFloat();
/// <summary>
/// Carries a parsed LitJson value.
/// </summary>
public delegate void ConnectedCallBack(LitJson.JsonData jsonData);
